// Stand-in for the SimpleJSON library, which no registry serves: the scripts use nothing of it but its namespace.
namespace SimpleJSON { }

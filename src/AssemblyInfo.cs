using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyTitle("Assembly-CSharp")]
[assembly: AssemblyProduct("Assembly-CSharp")]
[assembly: AssemblyVersion("0.0.0.0")]

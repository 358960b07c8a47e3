using System.Reflection;
using System.Runtime.InteropServices;

// 有关程序集的一般信息由以下
// 控制。更改这些特性值可修改
// 与程序集关联的信息。
[assembly: AssemblyTitle("CalteVik")]
[assembly: AssemblyDescription("")]

[assembly: ComVisible(false)]

// 程序集的版本信息由下列四个值组成: 
// 
//      主版本
//      次版本
//      内部版本号
//      修订版本
// 

[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]

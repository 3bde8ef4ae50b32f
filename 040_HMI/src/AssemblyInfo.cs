using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// 有关程序集的常规信息通过下列属性集
// 控制。更改这些属性值可修改
// 与程序集关联的信息。
[assembly: AssemblyTitle("FenviDor.Models")]
[assembly: AssemblyDescription("动态页功能的核心对象")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("Torvoto")]
[assembly: AssemblyProduct("Torvoto Studio")]
[assembly: AssemblyCopyright("Copyright © Torvoto 2010-2013")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

// 将 ComVisible 设置为 false 使此程序集中的类型
// 对 COM 组件不可见。如果需要从 COM 访问此程序集中的某一个类型，
// 请将该类型的 ComVisible 属性设置为 true。
[assembly: ComVisible(false)]

// 如果此项目向 COM 公开，则下列 GUID 用于类型库的 ID
[assembly: Guid("da564e86-8a3e-4665-8d16-8c1e7eace601")]

// 程序集的版本信息由下面四个值组成:
//
//      主版本
//      次版本
//      生成号
//      修订号
//
[assembly: AssemblyVersion(RevisionClass.FullVersion)]
[assembly: AssemblyFileVersion(RevisionClass.FullVersion)]

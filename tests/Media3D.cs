// HelperClass.cs imports System.Windows.Media.Media3D, which .NET 10 lacks; it uses none of it.
namespace System.Windows.Media.Media3D
{
}

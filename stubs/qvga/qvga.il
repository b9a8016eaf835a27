// Stand-in for the device QVGA launcher: copied as <name>.exe beside the program that the
// optimized QVGA compile builds as the library <name>.dll, it loads that library and runs it.
.assembly extern mscorlib {}
.assembly qvga {}
.module qvga.exe
.class private auto ansi Launcher extends [mscorlib]System.Object
{
	.method static void Main(string[] args) cil managed
	{
		.entrypoint
		ldtoken Launcher
		call class [mscorlib]System.Type [mscorlib]System.Type::GetTypeFromHandle(valuetype [mscorlib]System.RuntimeTypeHandle)
		callvirt instance class [mscorlib]System.Reflection.Assembly [mscorlib]System.Type::get_Assembly()
		callvirt instance class [mscorlib]System.Reflection.AssemblyName [mscorlib]System.Reflection.Assembly::GetName()
		callvirt instance string [mscorlib]System.Reflection.AssemblyName::get_CodeBase()
		ldstr ".dll"
		call string [mscorlib]System.IO.Path::ChangeExtension(string, string)
		call class [mscorlib]System.Reflection.Assembly [mscorlib]System.Reflection.Assembly::LoadFrom(string)
		ldstr "Dbasic.CRunner"
		callvirt instance class [mscorlib]System.Type [mscorlib]System.Reflection.Assembly::GetType(string)
		ldstr "Main"
		ldc.i4.s 40
		callvirt instance class [mscorlib]System.Reflection.MethodInfo [mscorlib]System.Type::GetMethod(string, valuetype [mscorlib]System.Reflection.BindingFlags)
		ldnull
		ldc.i4.1
		newarr [mscorlib]System.Object
		dup
		ldc.i4.0
		ldarg.0
		stelem.ref
		callvirt instance object [mscorlib]System.Reflection.MethodBase::Invoke(object, object[])
		pop
		ret
	}
}

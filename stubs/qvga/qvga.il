// Stand-in for the device QVGA launcher: copied as <name>.exe beside the program that the
// optimized QVGA compile builds as the library <name>.dll, it loads that library and runs it.
.assembly extern mscorlib {}
.assembly qvga {}
.module qvga.exe
// The program's icon, which the compiler patches into the copied launcher (CMehader.ShmorSemel): a 16x16 and
// a 32x32 image of 256 colours, each a header, a palette whose first entries (FF FF FF, EE EE EE, DD DD DD)
// mark where it starts, the pixels and the mask. Mono's ilasm writes no Win32 resources: it is carried as data.
.data IconImages = { bytearray (28 00 00 00 10 00 00 00 20 00 00 00 01 00 08 00 00 00 00 00 40 01 00 00 00 00 00 00
	00 00 00 00 00 00 00 00 00 00 00 00 FF FF FF 00 EE EE EE 00 DD DD DD 00), int8 (0) [1332],
	bytearray (28 00 00 00 20 00 00 00 40 00 00 00 01 00 08 00 00 00 00 00 80 04 00 00 00 00 00 00
	00 00 00 00 00 00 00 00 00 00 00 00 FF FF FF 00 EE EE EE 00 DD DD DD 00), int8 (0) [2164] }
.class private explicit ansi sealed Icon extends [mscorlib]System.ValueType
{
	.pack 1
	.size 3600
}
.class private auto ansi Launcher extends [mscorlib]System.Object
{
	.field private static valuetype Icon images at IconImages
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

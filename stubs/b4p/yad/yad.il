// Stand-in for the device runtime template: the program data file is embedded as a resource;
// run, it says what it is and how many bytes of program data it holds.
.assembly extern mscorlib {}
.assembly B4Pruntime {}
.module yad.exe
.mresource public 'B4Pruntime.n.b4p'
{
}
.class private auto ansi Runtime extends [mscorlib]System.Object
{
	.method static void Main() cil managed
	{
		.entrypoint
		ldstr "Device runtime stand-in: {0} bytes of program data."
		ldtoken Runtime
		call class [mscorlib]System.Type [mscorlib]System.Type::GetTypeFromHandle(valuetype [mscorlib]System.RuntimeTypeHandle)
		callvirt instance class [mscorlib]System.Reflection.Assembly [mscorlib]System.Type::get_Assembly()
		ldstr "B4Pruntime.n.b4p"
		callvirt instance class [mscorlib]System.IO.Stream [mscorlib]System.Reflection.Assembly::GetManifestResourceStream(string)
		callvirt instance int64 [mscorlib]System.IO.Stream::get_Length()
		box [mscorlib]System.Int64
		call void [mscorlib]System.Console::WriteLine(string, object)
		ret
	}
}

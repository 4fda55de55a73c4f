// Stand-in part: a base class that Mono counts as a COM class ("import" flag, a Guid), with an ordinary
// constructor, so that the session can be handed to Marshal.ReleaseComObject. Assembled by ilasm.
.assembly extern mscorlib { .publickeytoken = (B7 7A 5C 56 19 34 E0 89) .ver 4:0:0:0 }
.assembly PROMTPROLib.ComObject { .ver 1:0:0:0 }
.module PROMTPROLib.ComObject.dll

.class public auto ansi import PROMTPROLib.ComObject extends [mscorlib]System.Object
{
  .custom instance void [mscorlib]System.Runtime.InteropServices.GuidAttribute::.ctor(string) = (01 00 24 33 42 32 34 42 34 37 38 2D 41 38 43 39 2D 34 30 44 31 2D 38 36 43 41 2D 45 30 33 38 33 36 39 38 37 31 36 39 00 00)
  .method public hidebysig specialname rtspecialname instance void .ctor() cil managed
  {
    ldarg.0
    call instance void [mscorlib]System.Object::.ctor()
    ret
  }
}

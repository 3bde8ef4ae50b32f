/*
 * Builds a holder of ValueNodeWriter items whose constructor passes the new instance to
 * qhuJaJ1NXkOLrwhWEjXD.
 */
using System.Runtime.CompilerServices;
using TOoOeOETypH2XvTHNXK;
using ValueNodes;
namespace ValueNodeRegistration{internal
partial
class
ValueNodeFactory
:
ItemHolderBase<ValueNodeWriter>
{
[MethodImpl(MethodImplOptions.NoInlining)]
public
ValueNodeFactory()
{
qhuJaJ1NXkOLrwhWEjXD(this);
}
}
}

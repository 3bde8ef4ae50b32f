/*
 * List type for SizedRecordSerializer items; every member comes from ListBase.
 */
using SimpleRecordWriters;

namespace CollectionWriters
{
	internal class SizedRecordCollection : ListBase<SizedRecordSerializer>
	{
	}
}

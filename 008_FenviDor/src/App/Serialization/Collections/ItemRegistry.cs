using ListSerializers;



namespace App.Serialization.Collections
{
  partial class ItemRegistry : ListSerializer<pwjBtxUqWmMWIQKA387>
  {

    public ItemRegistry() : base()
    {
      // Runs after the base list serializer is constructed and receives the finished instance.
      zgA7KBMdNg5VNfiPEuba(this);
    }
  }
}

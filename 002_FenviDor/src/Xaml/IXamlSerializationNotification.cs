namespace FenviDor.Xaml
{

	/// <summary>
	/// <para>defines a interface that allows underly
	/// object received notifications that serialization
	/// action has finished.</para>
	/// <para><note type="caution">This interface must be implemented
	/// by an instance of type <see cref="IXamlSerializable"/>!</note></para>
	/// </summary>
	public interface IXamlSerializationNotification
	{
		/// <summary>
		/// Execute once when the object
		/// is being deserialized from Xaml.
		/// </summary>
		void OnDeSerializingFromXaml();

		/// <summary>
		/// Execute once when the object
		/// has deserialized from Xaml.
		/// </summary>
		void OnDeserializedFromXaml();
	}

}

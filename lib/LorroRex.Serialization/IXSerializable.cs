namespace LorroRex.Serialization
{
	/// <summary>
	/// An object that <see cref="XSerializer"/> writes and reads through a bag of named values.
	/// </summary>
	public interface IXSerializable
	{
		/// <summary>
		/// Writes the object's state into <paramref name="info"/>.
		/// </summary>
		void XWrite( XSerializationInfo info );

		/// <summary>
		/// Reads the object's state back from <paramref name="info"/>; called on a new instance
		/// made with the type's parameterless constructor.
		/// </summary>
		void XRead( XSerializationInfo info );
	}
}

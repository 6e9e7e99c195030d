/*
 * Picks encryption or decryption; Encrypt is 0, so it is the default value.
 */
namespace SharpAESCrypt
{
	public enum OperationMode
	{
		Encrypt,
		Decrypt
	}
}

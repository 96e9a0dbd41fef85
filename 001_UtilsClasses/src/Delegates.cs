/*
 * Defines a callback signature that receives a script string by reference.
 */
namespace Utils.Classes
{
	/// <summary>
	/// Because of ref, the callee can replace the caller's string.
	/// </summary>
	public delegate void RegisterScript(ref string comandoExtra);
}

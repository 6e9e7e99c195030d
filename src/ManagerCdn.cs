using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;

/// <summary>
/// Holds the CDN master data (login config, animals, enemies, stages, battle towers) and the CDN
/// file work: decrypting stage files, and the stage editor's load and upload. It sits on the
/// game's persistent object, beside ManagerCommand and ManagerCaching.
/// </summary>
public class ManagerCdn : MonoBehaviour
{
	public static ManagerCdn instanse = null;

	// The stage file key. Each stage file is encrypted with this key after its file name is put in
	// at index 4 and the result cut back to this length (StageItem, ManagerGame), so it must stay
	// 32 characters long: an AES-256 key.
	public static string filekey = "YOUR_AES_KEY_32B_YOUR_AES_KEY_32";

	// Login config, read before the login reply arrives (ManagerData.Start, ManagerCommand), so it
	// starts with the defaults of CdnLogin.
	public CdnLogin _cdnData = new CdnLogin();
	public Protocol_AnimalCdn _animals;
	public Protocol_EnemyCdn _enemies;
	public Protocol_StageCdn _stages;
	// Battle towers in area order; ManagerData clears and refills it.
	public List<BattleCdn> _stageBattleList = new List<BattleCdn>();

	void Awake()
	{
		if( instanse != null )
		{
			return;
		}
		instanse = this;
	}

	/// <summary>
	/// Decrypts the Base64 <data> of a stage file with AES-256 (CBC, zero padding, the first 16
	/// bytes of the key as IV, as ManagerCommand does with its 16-byte key) and returns the XML
	/// text, without the padding zeros.
	/// </summary>
	public static string Decrypt256(string in_data, string in_key)
	{
		byte[] bytesBuff = System.Convert.FromBase64String(in_data);
		byte[] keyBytes = Encoding.ASCII.GetBytes(in_key);
		byte[] ivBytes = new byte[16];
		System.Array.Copy(keyBytes, ivBytes, ivBytes.Length);

		RijndaelManaged cipher = new RijndaelManaged();
		cipher.BlockSize = 128;
		cipher.KeySize = 256;
		cipher.Mode = CipherMode.CBC;
		cipher.Padding = PaddingMode.Zeros;

		ICryptoTransform transform = cipher.CreateDecryptor(keyBytes, ivBytes);
		byte[] plainTextBytes = transform.TransformFinalBlock(bytesBuff, 0, bytesBuff.Length);

		return Encoding.UTF8.GetString(plainTextBytes).TrimEnd('\0');
	}

	/// <summary>
	/// Sends a stage file that the editor saved under persistentDataPath to the game server's tool
	/// page, as plain form fields "name" and "data".
	/// </summary>
	public static IEnumerator WWW_Upload(string in_fileName)
	{
		string data = File.ReadAllText(Application.persistentDataPath + "/" + in_fileName);

		WWWForm form = new WWWForm();
		form.AddField("name", in_fileName);
		form.AddField("data", data);
		WWW www = new WWW(Global.gameServerAddress + "tool_upload.php", form);
		yield return www;

		if( www.error != null )
		{
			Debug.Log("upload error " + in_fileName + " " + www.error);
		}
	}

	/// <summary>
	/// Reads an XML file saved under persistentDataPath, or with in_cdn the one WWW_Upload sent,
	/// from the CDN under its name, and deserializes it into T. The caller steps this enumerator
	/// to its end and then takes the result from Current: the last item is the T, or null when the
	/// file could not be read. The editor, the only caller, loads its own plain saves (in_encrypt
	/// false), and that is the only form read here.
	/// </summary>
	public static IEnumerator WWW_LoadData<T>(string in_fileName, bool in_cdn, bool in_encrypt)
	{
		WWW www = new WWW(in_cdn ? Global.cdnAddress + in_fileName : "file:///" + Application.persistentDataPath + "/" + in_fileName);
		yield return www;

		if( www.error != null )
		{
			Debug.Log("load error " + in_fileName + " " + www.error);
			yield return null;
			yield break;
		}

		XmlSerializer serializer = new XmlSerializer(typeof(T));
		yield return (T)serializer.Deserialize(new MemoryStream(www.bytes));
	}
}

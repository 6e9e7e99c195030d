/*
 * Loads an image for a URL through a local PNG cache. The coroutine names the cache file after a
 * hash of the URL and tries the local copy first. On failure it downloads the URL's small variant
 * for photos, or the URL with .png appended, and saves the result with SaveData. Its last yielded
 * value is the texture or null.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class PhotoHelp : MonoBehaviour
{


	//データをローカルに保存
	public static void SaveData(byte[] byteData, string fileName)
	{
		// FileMode.Create overwrites any existing file with the same name.
		FileStream fileStream = new FileStream(Application.persistentDataPath + "/" + fileName, FileMode.Create);
		fileStream.Seek(0,SeekOrigin.Begin);// 位置を指定
		fileStream.Write(byteData, 0, byteData.Length); // 書き込む
		fileStream.Close(); // ファイルを閉じる
	}
	
	public static IEnumerator  WWW_LoadImage( string in_url ,bool in_photo=true)
	{
		Texture2D image = null;

		if(in_url != null && in_url.Length > 0 )
		{

			string fileName = Global.GetHashfromText( in_url ) + ".png";
			string localPath = Global.localPath + fileName;
			//サーバーの情報が入っているかチェック
			WWW www = new WWW(localPath);
			yield return www;
			
			bool loadwww = true;
			// A cache hit needs no error, a texture and non-empty data; otherwise loadwww stays
			// true and the download runs.
			if( www.error == null && www.texture != null && www.text.Length >0 )
			{
				image = www.texture;
				loadwww = false;
				
				//念のためにロードされたものが8x8だったらおかしい
				if( image.width == 8 && image.height == 8 )
				{
					loadwww = true;
					File.Delete(Application.persistentDataPath + "/" + fileName);	
				}
			}
			
			if( loadwww == true )
			{
				if (in_photo)
				{
					www= new WWW(in_url + "/small");
				}
				else
				{
					www = new WWW(in_url + ".png");
				}
				yield return www;
				
				
				if( www.error == null && www.texture != null && www.text.Length >0 )
				{
					image = www.texture;
					SaveData(image.EncodeToPNG(), fileName);	
				}
			}
			www.Dispose();
		}

		// Callers read this final yielded value. It is null for a null or empty URL, or when both
		// loads fail.
		yield return image;
	}
}

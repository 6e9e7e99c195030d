using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using System.Security.Cryptography;
using System.IO;
using System.Text;
 

public class Command
{//Json 암호화 처리 관련하여 Command
	public string request;
	public string data;
	public string jsonRetrun;
	public CommandDelegate callback;
	public float waitTime;
}

public class ManagerCommand : MonoBehaviour 
{//서버 json암해 통신 관련 처리부분
	List<Command> commandList = new List<Command>();

	public static ManagerCommand instanse = null;
	public static class CommandResultType { public const int Success = 1; }
	static RijndaelManaged RijndaelCipher = new RijndaelManaged();

	void Awake()
	{
		if( instanse != null )
		{
			return;
		}
		instanse = this;

		string getString = "YOUR_AES_KEY_16B";

		RijndaelCipher.BlockSize = 128;
		RijndaelCipher.KeySize = 128;
		RijndaelCipher.Mode = CipherMode.CBC;
		RijndaelCipher.Padding = PaddingMode.Zeros;
		Passwordbytes = Encoding.ASCII.GetBytes( getString );
		for(int i = 0; i < Passwordbytes.Length; ++i)
		{
			Passwordbytes[i] = (byte)(Passwordbytes[i] ^ 38);
		}
	}

	bool commend_receive_start = false;
	bool commend_receive_end = false;

	byte[] Passwordbytes;
	
	public bool CanCommand()
	{
		if( commandList.Count > 0 )
		{
			return false;
		}
		return true;
	}

	int retryCommend = 0;
	int encryptStringTime;//서버와 통신요청을 할때 encryptString 함수에서 요청시간을 쿼리에 넣어준다.

	IEnumerator Start()
	{
		while( true )
		{
			if( commandList.Count > 0 )
			{
				Command co = commandList[0];

				WWWForm form = new WWWForm();
				form.AddField( "q",  EncryptString( co ) ); //서버 통신 보내는 쿼리 AddField("q") 앞으로 쿼리 관련해서는 무조건 q를 첫번째로 해줘야 한다. (서버에서는 q를 먼저 받아야한다.)
				if( "join.php" == co.request )
				{
					form.AddField( "n", MonoSingleton<ManagerData>.Instance._myProfile._displayName );	//서버에 보낼 데이터 form 
				}

				WWW www = new WWW( Global.gameServerAddress + co.request, form );

				yield return www;

				if( www.error != null )
				{//서버 통신 에러처리 www.error 값이 존재할 경우 서버와 통신실패
					int retryCount = 3;
			
					if( co.request == "raceGameEnd.php" || co.request == "gameClaer.php" )
					{
						retryCount = 100;
					}

					//서버 통신 처리 에러발생시 재시도
					for( int i = 0; i < retryCount; i++ )
					{
						if( www.error == null )
							break;
						
						Global.Log( " GS error "+ co.request + "   " + www.error + " " + Global.GetTime() % 360);
						yield return new WaitForSeconds( 1.0f );
						
						form = new WWWForm();
						form.AddField( "q",  EncryptString( co, false ) );
						if( "join.php" == co.request )
						{
							form.AddField( "n", MonoSingleton<ManagerData>.Instance._myProfile._displayName );	
						}
						www = new WWW( Global.gameServerAddress + co.request, form );
	
						yield return www;
						
						if( retryCount == 100 && www.error != null )//위에 2항목중 하나라도 걸리면 팝업으로 재시도 여부 확인
						{
							retryCommend = 0; // 팝업 집입
							
							//시스템 팝업 생성
							GameObject pf = Resources.Load( "Prefab/SystemBox Root" ) as GameObject;
							SystemBox so =  Instantiate( pf ).GetComponent<SystemBox>();
							so._textureName = "Error";
							so._message = Global._instanse.GetString( EString.eMessageBox_ErrorNetworkRetry );
							so.receiveObj = gameObject;
							so.functionYes  = "RetryCommendYes";
							so.functionClose = "RetryCommendSKip";

							// yes or no check	
							while( retryCommend == 0 )
							{
								yield return null;
							}
							
							yield return new WaitForSeconds( 1.0f );
							
							//no 를 선택했을 경우
							if( retryCommend == -1 )
							{
								NetworkBony.RemoveNetworkBony();
								commandList.Clear();
								ErrorReboot();
								
								retryCount = 0;
							}
						}						
					}

					if( commandList.Count == 0 )
					{
						continue;
					}
				}

				//커맨드 실패
				if ( www.error != null ) //서버 통신 실패
				{
					OpenPopupNetworkError();
					continue;
				}


				//서버 통신 완료
				string commendText = DecryptString( www.text );
				
				Protocol_Check bCheck = null;

				try
				{
					bCheck = JsonReader.Deserialize<Protocol_Check>( commendText );	
				}
				catch( System.Exception e )
				{
					Global.Log( " GS Json error "+ co.request + "  " + commendText + " " + e.Message );
					OpenPopupNetworkError();
					continue;
				}

				if( bCheck != null )
				{//서버에서 받은 json 결과 처리
					if( bCheck.ret != 1
					    && bCheck.ret != -10)
					{
						Global.Log( " GS error "+ co.request + " result " + bCheck.ret );
					}

                    if (bCheck.ret == -99)
                    {
                        Protocol_GetTimeError getTime = JsonReader.Deserialize<Protocol_GetTimeError>(commendText);
                        Global.ResetTime(getTime.nowts);
               
                        yield return new WaitForSeconds(1.0f);
						continue;
                    }

					bool isComplete = false;

                    if( bCheck.ret == 1 || bCheck.ret == -10 )
					{//통신 성공 이거나 이미 서버에서 처리가 되어 있을 경우(중복 보상)
						if( encryptStringTime == bCheck.ats ) //서버에서 보낸 시간 요청 보냇던 시간이랑 동일하면
						{//call back 호출
							co.callback( bCheck.ret, commendText, 2 );

							SaveCaching( co.request );	//암호화된 데이터 DB 업데이트
							isComplete = true;
						}
					}

					if( !isComplete )
					{
						MonoSingleton<ManagerData>.Instance.SendNeloLog( co.request + "   " + co.data, bCheck.ret.ToString() );

						if( bCheck.ret == -888 )
						{//자신이 로그인된 상태에서 다른 기기에서 또 로그인을 시도했다.
							FixSaveManager.DeleteKey( "_myProfile._mid" );
							OpenPopupNetworkError(EString.eMessageBox_MultiLogin);
						}
						else if( bCheck.ret == -777 )
						{
							FixSaveManager.DeleteKey( "_myProfile._mid" );
							OpenPopupNetworkError(EString.eMessageBox_OfflineModeSynFail);
						}
						else
						{
							string errorCode = GetErrorCode(co.request, bCheck.ret);
							OpenPopupNetworkError(EString.eMessageBox_ErrorNetwork, errorCode);
						}
						continue;
					}
				}
			
				
				
				if( co.waitTime >= 00 )
				{
					NetworkBony.RemoveNetworkBony();
				}
				if( commandList.Count > 0 )
				{
					commandList.RemoveAt(0);//여기서 커맨드 리스트에서 command 제거
				}
			}
			
			//커맨드 리스트에 command가 없을 때는 매 프레임 반복
			//커맨드 리스트에 command가 있을 경우  Yield return 에서 처리가 완료 될때 까지 다른 코드 실행 안함
			//즉 한개의 commend 처리가 끝나면 다음 commend 처리가 시작된다.
			yield return null;
		}
	}

	
	//클라이언트에서 DB에 시간,데이터 (DB에서 캐쉬) DB 캐쉬에서 확인후 
	//만약 캐쉬 테이블에 해당 서버 php 관련 데이터가 없으면 신규 insert   있으면  update
	//유저앱 보는 방식
	//서버에서 통신 완료 후 캐쉬 처리
	public void SaveCaching( string in_php )
	{
		if( in_php != "gettime.php" 
			&& in_php != "getListUserStage.php" 
			&& in_php !=  "getListAni.php"
			&& in_php != "getChapterList.php" 
			&& in_php != "getListUserInfo.php"
			&& in_php != "getListGifts.php"
			&& in_php != "setCache.php"
			&& in_php != "gameFail.php"
			&& in_php != "getJewel.php"
			&& in_php != "reSet.php"
			&&  ManagerCaching.instanse != null )
		{
			ManagerCaching.instanse.Save( TypeCaching.eUser );
		}
	}

	public void OpenPopupNetworkError( EString in_info = EString.eMessageBox_ErrorNetwork, string errorCode = "")
	{
		Debug.Log( errorCode );
		commandList.Clear();

		if( SystemBox.instance == null )
		{
			NetworkBony.RemoveNetworkBony();
			UICamera.ResetLockInput();

			//시스템 팝업 생성
			GameObject pf = Resources.Load( "Prefab/SystemBox Root" ) as GameObject;
			SystemBox so =  Instantiate( pf ).GetComponent<SystemBox>();
			so._textureName = "Error";
			so._message = Global._instanse.GetString( in_info );

			if(!errorCode.Equals(string.Empty))
				so._message += "\r\n[CODE : " + errorCode + "]";

			so.receiveObj = gameObject;
			so.functionYes = "ErrorReboot";
			so.functionClose = "ErrorReboot";
		}
	}

	void RetryCommendYes()
	{
		retryCommend = 1;
	}

	void RetryCommendSKip()
	{
		retryCommend = -1;
	}

	void ErrorReboot()
	{
		ReBoot();
	}

	public static void ReBoot()
	{	   
		if(MonoSingleton<ManagerData>.Instance.IsItemBoxEvent() && ItemBoxManager.Instance != null)
		{
			MonoSingleton<ItemBoxManager>.DestroySelf();			
		}

		if(MonoSingleton<ManagerData>.Instance.IsFlagEvent() && FlagEventManager.Instance != null)
		{
			MonoSingleton<FlagEventManager>.DestroySelf();			
		}

		if(MonoSingleton<ManagerData>.Instance.IsBingoEvent() && ManagerBingo.Instance != null)
		{
			MonoSingleton<ManagerBingo>.DestroySelf();			
		}
		if(MonoSingleton<ManagerData>.Instance != null)
		{
			MonoSingleton<ManagerData>.DestroySelf();
		}
		if(ManagerMenu.instance != null)
		{
			ManagerMenu.instance.ResetScreen(false);
		}
		if(ThirdPartyManager.instance != null)
		{
			Destroy(ThirdPartyManager.instance.gameObject);
		}

		if(ImageLoader.Instance != null)
		{
			ImageLoader.Instance.DestroySelf();
		}

		if(ManagerGrowthy.Instance != null)
		MonoSingleton<ManagerGrowthy>.DestroySelf();

		if(PurchaseManager.Instance != null)
			MonoSingleton<PurchaseManager>.DestroySelf();

	
		ScreenLoad._showStart = true;
		Application.LoadLevel( "Load" );
	}

	//	제이슨으로 。。요청 결과 return 값 일부가 서버에서 형식에 맞지 않게 올때가 있어서

	public static bool CheckJson<T> ( string in_text ) 
	{
		try
		{
			JsonFx.Json.JsonReader.Deserialize<T>( in_text );	
		}
		catch( System.Exception )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Decrypts the string.
	/// </summary>
	/// <returns>The string.</returns>
	/// <param name="InputText">Input text.</param>
	string DecryptString(string InputText)
	{
		byte[] bytesBuff = System.Convert.FromBase64String(InputText);
		byte[] Passwordbytes_1 = new byte[Passwordbytes.Length];
		for(int i = 0; i < Passwordbytes.Length; ++i)
		{
			Passwordbytes_1[i] = (byte)(Passwordbytes[i] ^ 38);
		}
		ICryptoTransform transform = RijndaelCipher.CreateDecryptor(Passwordbytes_1, Passwordbytes_1);
		//Write the Byte Array Using Memory Stream
		MemoryStream memStreamDecrypt = new MemoryStream(bytesBuff);
		//Convert The Memory Stream Using Crypto Stream
		CryptoStream cryptStream = new CryptoStream(memStreamDecrypt, transform, CryptoStreamMode.Read);
		//We Read The Data out of The Crypto Stream Using a Byte Array
		//BE CAREFUL ABOUT THE SIZE OF YOUR BYTE ARRAY Because if ur passing more bytes then allocated then it will give Error
		byte[] plainTextBytes = new byte[bytesBuff.Length];
		int decryptedByteCount = cryptStream.Read(plainTextBytes,0,plainTextBytes.Length);
		
		//Close all Streams
		memStreamDecrypt.Close();
		cryptStream.Close();
		
		
		return System.Text.Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
	}
	
	/// <summary>
	/// Encryptstring.
	/// </summary>
	/// <param name="in_command">Command to encrypt.</param>
	private string EncryptString(Command in_command, bool in_refleshTime = true )
	{
		if( in_refleshTime )
		{
			encryptStringTime = Global.GetTime();
		}

		string os = string.Empty;

		if( Application.platform == RuntimePlatform.IPhonePlayer )
		{
			os = ",IOS";
		}
		else 
		{
			os = ",AOS";
		}

		string puretext = string.Empty;
		if( MonoSingleton<ManagerData>.Instance == null || ManagerTool.instanse != null )
		{
			puretext = encryptStringTime + ",,,"  + os + "," + Global.countryCode + ","+  Global._setDB + in_command.data;
		}
		else 
		{
			puretext = encryptStringTime + ",,"  + MonoSingleton<ManagerData>.Instance._myProfile._mid + "," + ManagerCdn.instanse._cdnData.cdnversion +os + ","+ Global.countryCode + ","+  Global._setDB + in_command.data;
		}
		
		// 처음 접속시 토큰값을 넣어서 사용자 식별
		if( in_command.request == "join.php" 
		    || in_command.request == "login.php" 
		    || in_command.request == "verifyToken.php" )//https url중 token이 들어가는 url
		{
			puretext = encryptStringTime + "," + Global._ticket + "," + MonoSingleton<ManagerData>.Instance._myProfile._mid + "," + ManagerCdn.instanse._cdnData.cdnversion +os + "," + Global.countryCode + ","+  Global._setDB + in_command.data;
		}

		byte[] strByteK = Encoding.UTF8.GetBytes( puretext );
		byte[] Passwordbytes_1 = new byte[Passwordbytes.Length];
		for(int i = 0; i < Passwordbytes.Length; ++i)
		{
			Passwordbytes_1[i] = (byte)(Passwordbytes[i] ^ 38);
		}
		ICryptoTransform transform = RijndaelCipher.CreateEncryptor(Passwordbytes_1, Passwordbytes_1);
		
		//Write the Byte Array Using Memory Stream
		MemoryStream memStreamEncript = new MemoryStream();
		//Convert The Memory Stream Using Crypto Stream
		CryptoStream cryptStream = new CryptoStream(memStreamEncript, transform, CryptoStreamMode.Write);
		//Important
		//You have to Pass the start and end position Bytes
		//In our Case it is 0 and Lenth Of The Byte Array
		cryptStream.Write(strByteK, 0, strByteK.Length);
		cryptStream.FlushFinalBlock(); //FINISH
		//Retrive The Byte Array From The Memory Stream
		byte[] bytesCrypt = memStreamEncript.ToArray();
		//Close All Streams
		memStreamEncript.Close();
		cryptStream.Close();
		
		//Return The Encrypted String
		string originalString = System.Convert.ToBase64String(bytesCrypt);
		string replaceString = originalString.Replace('+' , '_');
		return replaceString;
	}

	public void AddCommend( string in_command, string in_data, CommandDelegate in_callback, float in_waitUiWaitTime = 0.5f )
	{
		Command co = new Command();
		co.callback = in_callback;
		co.data = in_data;
		co.request = in_command;
		co.waitTime = in_waitUiWaitTime;
		commandList.Add( co );
		if( in_waitUiWaitTime >= 00)
		{
			NetworkBony.AddNetworkBony( in_waitUiWaitTime );	
		}
	}
	
	public void Log( string in_msg )
	{
		if( in_msg.Length > 10000 )
		{
			in_msg = in_msg.Substring( 0, 9990 ) + "...";
		}
		Debug.Log( in_msg );
	}

	string GetErrorCode(string request, int serverErrorCode)
	{
		string errorCode = string.Empty;
		switch(request)
		{
		case "aniLevelUp.php":
			switch( serverErrorCode )
			{
			case -22:
				errorCode += "01";
				break;
			case -23:
				errorCode += "02";
				break;
			case -24:
				errorCode += "03";
				break;
			}
			break;
		case "battleGameClear.php":
			errorCode += "04";
			break;
		case "battleGameStart.php":
			errorCode += "05";
			break;
		case "bingoGameClear.php":
			switch( serverErrorCode )
			{
			case -22:
				errorCode += "06";
				break;
			case -31:
				errorCode += "07";
				break;
			case -32:
				errorCode += "08";
				break;
			case -33:
				errorCode += "09";
				break;
			}
			break;
		case "bingoGameStart.php":
			switch( serverErrorCode )
			{
			case -14:
				errorCode += "10";
				break;
			case -21:
				errorCode += "11";
				break;
			case -22:
				errorCode += "12";
				break;
			case -23:
				errorCode += "13";
				break;
			case -24:
				errorCode += "14";
				break;
			}
			break;
		case "bonusGameReult.php":
			switch( serverErrorCode )
			{
			case -21:
				errorCode += "14";
				break;
			}
			break;
		case "bonusGameStart.php":
			errorCode += "15";
			break;
		case "buyItemBox.php":
			errorCode += "16";
			break;
		case "chapterMClear.php":
			errorCode += "17";
			break;
		case "chapterOpen.php":
			switch( serverErrorCode )
			{
			case -23:
				errorCode += "18";
				break;
			case -24:
				errorCode += "19";
				break;
			case -25:
				errorCode += "20";
				break;
			}
			break;
		case "chapterSectionReward.php":
			errorCode += "21";
			break;
		case "clover_refill.php":
			errorCode += "22";
			break;
		case "diamondStage.php":
			errorCode += "23";
			break;
		case "gameClaer.php":
			errorCode += "24";
			break;
		case "gameStart.php":
			switch( serverErrorCode )
			{
			case -14:
				errorCode += "25";
				break;
			case -21:
				errorCode += "26";
				break;
			case -30:
				errorCode += "27";
				break;
			}
			break;
		case "getAndSendClover.php":
			switch( serverErrorCode )
			{
			case -5:
				errorCode += "28";
				break;
			case -21:
				errorCode += "29";
				break;
			}
			break;
		case "getAnimalTicket.php":
			errorCode += "30";
			break;
		case "getAnin.php":
			errorCode += "31";
			break;
		case "getBingoReward.php":
			switch( serverErrorCode )
			{
			case -22:
				errorCode += "32";
				break;
			case -23:
				errorCode += "33";
				break;
			}
			break;
		case "getReview.php":
			errorCode += "34";
			break;
		case "getValuePack.php":
			errorCode += "35";
			break;
		case "growEnd.php":
			errorCode += "36";
			break;
		case "pocketReward.php":
			errorCode += "37";
			break;
		case "requestItem.php":
			errorCode += "38";
			break;
		case "sendClover.php":
			errorCode += "39";
			break;
		case "sendGiftOldFriend.php":
			errorCode += "40";
			break;
		case "setFindFriendsReward.php":
			switch( serverErrorCode )
			{
			case -23:
				errorCode += "41";
				break;
			case -34:
				errorCode += "42";
				break;
			}
			break;
		case "vegetableStageClear.php":
			errorCode += "43";
			break;
		case "vegetableStageStart.php":
			errorCode += "44";
			break;
		}

		return errorCode;
	}
}

/*
 * Reads the message system's server base URL and distributor name from the build configuration
 * section "MessageSystem" the first time either property is read. Both values are cached after
 * that.
 */
using UnityEngine;

public class MessageSystemURLHelperDefinitions
{	
	private const string MESSAGE_SYSTEM_ID = "MessageSystem";
	private const string SERVER_URL_KEY = "ServerURL";
	private const string DISTRIBUTOR_KEY = "Distributor";
	
	private static bool _didReadConfiguration = false;	
	
	private static string _messageSystemBaseURL;
	private static string _distributor;
				
	public static string BaseURL {
		get 
		{ 
			if( !_didReadConfiguration )
			{
				ReadConfiguration();	
			}
			
			return _messageSystemBaseURL; 
		}	
	}
	
	public static string Distributor {
		get 
		{ 
			if( !_didReadConfiguration )
			{
				ReadConfiguration();	
			}
			
			return _distributor; 
		}	
	}
	
	private static void ReadConfiguration()
	{	
		_messageSystemBaseURL = BuildConfigurationReader.Instance.ReadStringConfiguration(MESSAGE_SYSTEM_ID, SERVER_URL_KEY);
		_distributor = BuildConfigurationReader.Instance.ReadStringConfiguration(MESSAGE_SYSTEM_ID, DISTRIBUTOR_KEY);
		// The flag is set only after both reads finish, so if a read throws, the next property
		// access tries again.
		_didReadConfiguration = true;
	}
}

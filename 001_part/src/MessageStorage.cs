/*
 * Persists messages between runs in two parts. An index tree saved in PlayerPrefs under
 * "StoredMessages" maps each message name to a file name, and the raw JSON of each message is
 * written to that file under the persistent data path. StoreMessage and DeleteMessage load the
 * index, edit its "Message" entries, and save it back. LoadStoredMessagesInJSONFormat walks the
 * index to read every file. A static in-memory list also tracks the file names stored or deleted
 * during the current run.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public class MessageStorage
{	
	public const string STORED_MESSAGES_DIRECTORY = "StoredMessages";
	
	/// <summary>
	/// Filled only by StoreMessage in this run. It is not rebuilt from the saved index, so
	/// PrintStoredMessages shows only messages stored since launch.
	/// </summary>
	private static List<string> _storedMessages = new List<string>();
	
	/// <summary>
	/// Returns the saved index, or a new empty MessageDirectory/Messages tree when nothing has been
	/// saved yet. The new tree is not saved until a caller saves it.
	/// </summary>
	private static FPLXML GetMessagesDirectory()
	{
		FPLXML xml = new FPLXML();
		
		if(PlayerPrefs.HasKey(STORED_MESSAGES_DIRECTORY))
		{
			xml.LoadFromPreferences(STORED_MESSAGES_DIRECTORY);
		}
		else
		{
			BELVONIATag dir = new BELVONIATag("MessageDirectory");			
			BELVONIATag msgs = new BELVONIATag("Messages");
			
			dir.AddChild(msgs);
			xml.AddChild(dir);
		}

		return xml;
	}
	
	public static void StoreMessage(PBMessage message, string filename)
	{
		FPLXML messagesFile = GetMessagesDirectory();
		BELVONIATag messagesDir = messagesFile.Children["MessageDirectory"].Children["Messages"];
		// Entries are matched by message name. Storing a name again only changes its file name, so
		// the index holds one entry per name, while the file list can gain a duplicate.
		if ( messagesDir.Children.Count > 0 )
		{
			List<BELVONIATag> messages = messagesDir.ChildrenList["Message"];
			bool wasFound = false;
			foreach( BELVONIATag msgtag in messages )
			{
				if( msgtag.GetStringAttribute("messageName").Equals(message.Name) )
				{
					msgtag.SetStringAttribute("filename",filename);
					wasFound = true;
				}
			}
			
			if(!wasFound)
			{
				BELVONIATag messagetag = new BELVONIATag("Message");
				messagetag.SetStringAttribute("messageName",message.Name);
				messagetag.SetStringAttribute("filename",filename);
			
				messagesDir.ChildrenList["Message"].Add(messagetag);
			}
		}
		else
		{
			BELVONIATag messagetag = new BELVONIATag("Message");
			messagetag.SetStringAttribute("messageName",message.Name);
			messagetag.SetStringAttribute("filename",filename);
			
			messagesDir.AddChild(messagetag);
		}	
					
		// The index is saved before the file is written, so a write failure leaves an entry whose
		// file is missing. LoadMessageJSON tolerates that case.
		messagesFile.SavePreferences(STORED_MESSAGES_DIRECTORY);
			
		string storageFilePath = Application.persistentDataPath + "/" + filename;
		File.WriteAllText(storageFilePath, message.OriginalJSONMessage);		
		
		_storedMessages.Add(filename);
	}
	
	public static void DeleteMessage(PBMessage message)
	{
		FPLXML messagesFile = GetMessagesDirectory();
		BELVONIATag messagesDir = messagesFile.Children["MessageDirectory"].Children["Messages"];
		BELVONIATag messageToDelete = null;
		if(messagesDir.Children.Count > 0)
		{
			List<BELVONIATag> messages = messagesDir.ChildrenList["Message"];
						
			// The loop does not stop at the first match, so if several entries share the name, the
			// last one is deleted.
			foreach(BELVONIATag msgtag in messages)
			{
				string msgName = msgtag.GetStringAttribute("messageName");
				if(msgName.Equals(message.Name))
				{
					messageToDelete = msgtag;
				}
			}
			
			if ( messageToDelete != null )
			{
				
				string fileName = messageToDelete.GetStringAttribute("filename");
				string filePath = Application.persistentDataPath + "/" + fileName; 
				try
				{
					// A failed file delete is only logged, and the index entry is still removed.
					File.Delete(filePath);		
				}
				catch( System.Exception e )
				{
					PolarBowlerUtils.PrintWarning("Could not delete the file at path: " + filePath + ", " + e.ToString());
				}
				messages.Remove(messageToDelete);
				_storedMessages.RemoveAll(delegate(string storedName) { return storedName == fileName; });
			}
		}

		// The index is saved even when nothing matched.
		messagesFile.SavePreferences(STORED_MESSAGES_DIRECTORY);
	}
	
	public static List<string> LoadStoredMessagesInJSONFormat()
	{
		List<string> jsonMessages = new List<string>();
		FPLXML messagesFile = GetMessagesDirectory();
		BELVONIATag messagesDir = messagesFile.Children["MessageDirectory"].Children["Messages"];
		if(messagesDir.Children.Count > 0)
		{
			List<BELVONIATag> messages = messagesDir.ChildrenList["Message"];
			foreach(BELVONIATag msgtag in messages)
			{
				string fileName = msgtag.GetStringAttribute("filename");
				string json = LoadMessageJSON(fileName);
				// Files that could not be read are skipped, so the result can be shorter than the
				// index.
				if ( json != null )
				{
					jsonMessages.Add(json);				
				}				
			}						
		}
		return jsonMessages;
	}
	
	/// <summary>
	/// Returns null and logs a warning if the file cannot be read.
	/// </summary>
	public static string LoadMessageJSON(string filename)
	{

		string jsonPath = Application.persistentDataPath + "/" + filename;
		
		string json = null;
		try
		{
			json = File.ReadAllText(jsonPath);
		}
		catch(Exception e)
		{
			PolarBowlerUtils.PrintWarning("Error reading the file " + filename+ ": "+ e.ToString());
		}
		
		return json;
	}
	
	public static void PrintStoredMessages()
	{
		int count = 1;
		foreach(string storedMessageName in _storedMessages)
		{
			string content = LoadMessageJSON(storedMessageName);
			PolarBowlerUtils.PrintMessage("Message #" + count + ":\n" + content + "\n************\n\n");
			count++;
		}		
	}	
}

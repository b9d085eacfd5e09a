using System.IO;
using System.Collections;
using UnityEngine;

public class MessageImageCache
{
	public delegate void OnTextureLoadComplete (Texture2D loadedTexture);
	
	private const int MAX_TEXTURE_SIZE = 1024;
	
	private static MessageImageCache _instance;
	
	private Hashtable _savedImages = new Hashtable();
	
	private MessageImageCache()
	{
				
	}
	
	public static MessageImageCache Instance 
	{
		get 
		{
			if(_instance == null)
				_instance = new MessageImageCache();
			
			return _instance;
		}
	}
	
	public bool isStored(string name)
	{
		string path = Application.persistentDataPath + "/" + name + ".png";
		return File.Exists(path);
	}
	
	public void storeImage(string name, Texture2D image)
	{
		// Checks only the in-memory table. A name already loaded this session is not written to
		// disk again, while a name found only on disk is re-encoded and its file overwritten.
		if (!_savedImages.ContainsKey(name))
		{
			byte[] pngData = image.EncodeToPNG();
		
			string path = Application.persistentDataPath + "/" + name + ".png";
			File.WriteAllBytes(path, pngData);
			
			_savedImages[name] = image;
		}
	}
	
	public void loadTexture (string name, OnTextureLoadComplete callback)
	{
		PolarBowlerUtils.PrintMessage("Going to load texture");
		string path = Application.persistentDataPath + "/" + name + ".png";
		
		if (_savedImages.ContainsKey(name))
		{
			PolarBowlerUtils.PrintMessage("Texture is in memory");
			if (callback != null)
				callback(_savedImages[name] as Texture2D);
		}
		else if (File.Exists(path))
		{
			PolarBowlerUtils.PrintMessage("Texture is in disk, going to load...");
			
			BELVONIAWebRequestManager.Instance.StartWebRequest("file://" + path, delegate(BELVONIAWebRequest sender) { OnLocalImageLoadComplete(sender, name, callback); });
		}
		else
		{
			if (callback != null)
				callback(null);
			
			if(Debug.isDebugBuild) 
			{
				PolarBowlerUtils.PrintWarning("Image not found at path " + path);
			}
		}
	}
	
	private void OnLocalImageLoadComplete (BELVONIAWebRequest sender, string name, OnTextureLoadComplete callback)
	{
		Texture2D loadedTexture = null;
		
		if (sender.IsSuccessful)
		{
			WWW www = sender.WWWRequest;
			
			loadedTexture = CreateTextureForInterstitial(www, name);
			
			if (name != null)
				_savedImages[name] = loadedTexture;
		}
		else
		{
			PolarBowlerUtils.PrintWarning("Error laoding the image at path: " + sender.WWWRequest.url + ", error: " + sender.WWWRequest.error);
		}
		
		// The callback fires once, with null on failure.
		if (callback != null)
		{
			callback(loadedTexture);
		}
	}
	
	private void LoadSuccess(Texture2D texture)
	{
		PolarBowlerUtils.PrintMessage("Success....");
	}
	
	private void LoadError(string error)
	{
		PolarBowlerUtils.PrintMessage("Error!! " + error);
	}
	
	public static Texture2D CreateTextureForInterstitial (WWW imageDownloader, string name)
	{
		// 512x512 is only a starting size; LoadImageIntoTexture resizes the texture to the image's
		// own dimensions.
		Texture2D texture = new Texture2D(512, 512, TextureFormat.RGB24, false);
		imageDownloader.LoadImageIntoTexture(texture);
		texture.name = name;
		
		Instance.storeImage(name, texture);
		
		return texture;
	}
	
	public static void ResizeTextureForInterstitial (Texture2D texture)
	{		
		//If the texture is smaller, the message will work bad
		float adjustment = ((float)MAX_TEXTURE_SIZE) / ((float)texture.width);
		
		int newTextureHeight = (int)(texture.height * adjustment);
		
		TextureScale.Bilinear(texture, MAX_TEXTURE_SIZE, newTextureHeight);
		
		// After this the texture is no longer readable, so it must already have been stored,
		// because EncodeToPNG needs a readable texture.
		texture.Apply(false, true); //make it not-readable to free memory
	}
}

/*
 * Loads one avatar texture, for either a user id or a platform key and id, and reports it through
 * a callback. A caller sets the target with AddUserAvatarTexture or AddPlatformAvatarTexture and
 * then calls DoLoadAvatarTexture, which takes the user path whenever UserId is set. Each path
 * checks the CacheManager entry for a local file URL, otherwise downloads from URL, rejects null
 * or 8×8 textures, and can store the result to cache and disk. The matching handle method builds a
 * result dictionary, calls the callback and, when AutoDelete is set, unregisters the object from
 * UserAvatarDataHander.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/*---------------------------------------------
 * Abstract:		加载头像数据
 *---------------------------------------------*/
public class UserAvatarData
{
	public string UserId;
	public string AvatarId;
	
	public string PlatformKey;
	public string PlatformId;

	public string URL;
	
	/// <summary>
	/// Set by DoLoadAvatarTexture and cleared by RemoveAvatarTexture, so a download that finishes
	/// after removal still caches and saves but notifies nobody.
	/// </summary>
	private GetAvatarTextureResult _resultCallBack;
	
	public string Token;

	public bool SaveCache;
	public bool SaveFile;
	public bool AutoDelete;

	void LoadUserAvatarTexture()
	{
		string savePath = Global.Instance.GetUserAvatarPath(UserId);
		string saveUrl = string.Format("file://{0}", savePath);
		var textureCache = CacheManager.AddAvatarTexture(saveUrl);
		if (textureCache.Texture != null)
		{
			Common.Log("LoadUserAvatarTexture 读取本地缓存图片");
			LoadUserAvatarTextureHandle(textureCache.Texture);
		}
		else
		{
			Common.Log("LoadUserAvatarTexture URL:" + URL);
			// With no cached texture and no URL it returns without calling the handle method, so
			// the callback is never invoked.
			if (URL == null)
			{
				return;
			}
			GameHTTP.WWWLoadTextureHelper.LoadTexture(URL, (object obj) =>
			{
				var texture = obj as Texture2D;
				if (texture == null)
				{
					Common.Log("LoadUserAvatarTexture 获取不到纹理 texture is null");
					LoadUserAvatarTextureHandle(null);
					return;
				}

				// An 8×8 image counts as a placeholder and is reported like a failure, with no
				// texture and nothing saved.
				if (texture.height == 8 && texture.width == 8)
				{
					Common.Log("LoadUserAvatarTexture 判断是问号图片");
					Common.Log("LoadUserAvatarTexture 宽度 " + texture.width + " 高度 " + texture.height);
					LoadUserAvatarTextureHandle(null);
					return;
				}

				if (SaveCache)
				{
					CacheManager.AddAvatarTexture(saveUrl).SaveTexture(texture);
				}

				if (SaveFile)
				{
					Global.Instance.SaveAvatarImagePath(texture.EncodeToPNG(), savePath);
				}
			
				LoadUserAvatarTextureHandle(texture);
			});
		}
	}
	
	void LoadPlatformAvatarTexture()
	{
		string savePath = Global.Instance.GetPlatformAvatarPath(PlatformKey, PlatformId);
		string saveUrl = string.Format("file://{0}", savePath);
		var textureCache = CacheManager.AddAvatarTexture(saveUrl);
		if (textureCache.Texture != null)
		{
			Common.Log("LoadPlatformAvatarTexture 读取本地缓存图片");
			LoadPlatformAvatarTextureHandle(textureCache.Texture);
		}
		else
		{
			Common.Log("LoadPlatformAvatarTexture URL:" + URL);
			if (URL == null)
			{
				return;
			}
			GameHTTP.WWWLoadTextureHelper.LoadTexture(URL, (object obj) =>
			{
				var texture = obj as Texture2D;
				if (texture == null)
				{
					Common.Log("LoadPlatformAvatarTexture 获取不到纹理 texture is null");
					LoadPlatformAvatarTextureHandle(null);
					return;
				}

				if (texture.height == 8 && texture.width == 8)
				{
					Common.Log("LoadPlatformAvatarTexture 判断是问号图片");
					Common.Log("LoadPlatformAvatarTexture 宽度 " + texture.width + " 高度 " + texture.height);
					LoadPlatformAvatarTextureHandle(null);
					return;
				}

				if (SaveCache)
				{
					CacheManager.AddAvatarTexture(saveUrl).SaveTexture(texture);
				}

				if (SaveFile)
				{
					Global.Instance.SaveAvatarImagePath(texture.EncodeToPNG(), savePath);
				}

				LoadPlatformAvatarTextureHandle(texture);
			});
		}
	}

	public void AddUserAvatarTexture(string userId, string avatarId, string url, bool saveCache = false, bool saveFile = false)
	{
		UserId = userId;
		AvatarId = avatarId;
		URL = url;
		SaveCache = saveCache;
		SaveFile = saveFile;
		// Token joins the two ids with no separator, so user "12" with avatar "3" gives "123".
		Token = string.Format("{0}{1}", userId, avatarId);
	}
	
	/// <summary>
	/// UserId is not cleared here, so on a reused object that already has a UserId,
	/// DoLoadAvatarTexture still takes the user path.
	/// </summary>
	public void AddPlatformAvatarTexture(string platformKey, string platformId, string url, bool saveCache = false, bool saveFile = false)
	{
		PlatformKey = platformKey;
		PlatformId = platformId;
		URL = url;
		SaveCache = saveCache;
		SaveFile = saveFile;
		Token = string.Format("{0}{1}", platformKey, platformId);
	}

	public void DoLoadAvatarTexture(GetAvatarTextureResult callback)
	{
		_resultCallBack = callback;
		if (UserId != null)
		{
			LoadUserAvatarTexture();
		}
		else
		{
			LoadPlatformAvatarTexture();
		}
	}

	public void RemoveAvatarTexture()
	{
		_resultCallBack = null;
	}

	/// <summary>
	/// The result always has "userId", while "texture" is present only on success, so a missing key
	/// marks failure. Exceptions from the callback are swallowed so that the AutoDelete step still
	/// runs.
	/// </summary>
	void LoadUserAvatarTextureHandle(Texture2D texture = null)
	{
		var data = new Dictionary<string, object>();
		data["userId"] = UserId;
		if (texture != null)
		{
			data["texture"] = texture;
		}
		if (_resultCallBack != null)
		{
			try
			{
				_resultCallBack(data);
			}
			catch (Exception)
			{
			}
		}

		if (AutoDelete)
		{
			ConfigHandler<UserAvatarDataHander>.Instance.RemoveAvatarTextureCallBack(this);	
		}
	}

	/// <summary>
	/// Same as the user handle, but it reports platformKey and platformId.
	/// </summary>
	void LoadPlatformAvatarTextureHandle(Texture2D texture = null)
	{
		var data = new Dictionary<string, object>();
		data["platformKey"] = PlatformKey;
		data["platformId"] = PlatformId;
		if (texture != null)
		{
			data["texture"] = texture;
		}
		if (_resultCallBack != null)
		{
			try
			{
				_resultCallBack(data);
			}
			catch (Exception)
			{
			}
		}

		if (AutoDelete)
		{
			ConfigHandler<UserAvatarDataHander>.Instance.RemoveAvatarTextureCallBack(this);	
		}
	}
}

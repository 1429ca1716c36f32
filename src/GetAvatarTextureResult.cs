using System.Collections.Generic;

// 头像加载结果: userId / platformKey, platformId, texture(加载成功时)
public delegate void GetAvatarTextureResult(Dictionary<string, object> results);

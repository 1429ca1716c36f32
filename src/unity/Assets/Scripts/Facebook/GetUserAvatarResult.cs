/*
 * Callback that receives a user's avatar as a Unity Texture, once it is loaded.
 */
using UnityEngine;

public delegate void GetUserAvatarResult(Texture texture);

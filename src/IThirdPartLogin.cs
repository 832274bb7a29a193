using UnityEngine;

/// <summary>
/// A sign-in service that can give a friend's profile picture; SocialProfileLoader asks it until
/// the picture is there (null while it is still loading).
/// </summary>
public interface IThirdPartLogin
{
    Sprite GetFriendPicture(string id);
}

/*
 * Pairs a rating value with an existing IUserProfile: the rating sits in a public field, and every
 * IUserProfile property reads straight through to the wrapped profile.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class DkUserProfile : IUserProfile
{
	public uint ELO;
	IUserProfile m_profile;

	/// <summary>
	/// The wrapped profile is stored as given, and each getter dereferences it.
	/// </summary>
	public DkUserProfile(uint elo, IUserProfile profile)
	{
		this.ELO = elo;
		this.m_profile = profile;
	}

	#region IUserProfile Members
	public string id
	{
		get
		{
			return m_profile.id;
		}
	}

	public Texture2D image
	{
		get
		{
			return m_profile.image;
		}
	}

	public bool isFriend
	{
		get
		{
			return m_profile.isFriend;
		}
	}

	public UserState state
	{
		get
		{
			return m_profile.state;
		}
	}

	public string userName
	{
		get
		{
			return m_profile.userName;
		}
	}
	#endregion
}

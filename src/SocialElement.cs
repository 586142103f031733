/*
 * One social network account, holding its type, id, display name and login fields; only the type
 * is set on construction.
 */
using UnityEngine;

public class SocialElement {
	public enum TYPE{
		FACEBOOK = 0,
		GOOGLEPLUS,
		TWITTER
	}

	public TYPE socialType;
	public string socialId;
	public string appearName;

	public string loginName;
	public string loginPassword;

	public SocialElement(TYPE t)
	{
		socialType = t;	
	}
}

/*
 * Lists social networks, with NONE as zero meaning no network.
 */
using System;

public class SocialNetwork
{
	public enum Type
    {
        NONE = 0,
        Facebook,
        GooglePlus,
		Twitter,
    };
}

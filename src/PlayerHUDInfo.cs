/*
 * Setting photonPlayer fills this HUD from a Photon player: the name, country flag, platform icon
 * and optional win count, each read from the player's custom properties. When a property is
 * missing, the flag and platform icon fall back to the "unknow" sprite.
 */
using UnityEngine;


public class PlayerHUDInfo : MonoBehaviour {
	public UILabel playerName;
	public UISprite countryFlag;
	public UISprite platformIcon;

	public PhotonPlayer photonPlayer {
		set {
			playerName.text = value.name;

			object country;
			if(value.customProperties.TryGetValue("countrycode",out country)) {
				// The sprite name is the country code plus "_32"; for example, "fr" gives "fr_32".
				countryFlag.spriteName = ((string)country) + "_32";
				countryFlag.MakePixelPerfect();	
			}else {
				countryFlag.spriteName = "unknow";
			}

			object platform;
			if(value.customProperties.TryGetValue("platform",out platform)) {
				string crtplatform = ((string)platform).ToLower();
				// The platform string is matched by lowercase substring, and any value other than
				// iPhone or Android shows the web icon.
				if ( crtplatform.Contains("iphoneplayer") ) {
					platformIcon.spriteName = "platform_ios";
				}else if ( crtplatform.Contains("android")) {
					platformIcon.spriteName = "platform_android";
				}else {
					platformIcon.spriteName = "platform_web";
				}
				platformIcon.MakePixelPerfect();
			}else {
				platformIcon.spriteName = "unknow";
			}

			object win;
			if(value.customProperties.TryGetValue("playerwin",out win)) {
				// The win count goes after the name for the master client, who is shown on the
				// left HUD, and before the name for the other player.
				if ( value.isMasterClient ) {
					playerName.text = playerName.text + " (win:" + ( (int)win ) + ")";
				} else {
					playerName.text = "(win:" + ( (int)win ) + ") " + playerName.text;
				}
			}

		}
	}
}

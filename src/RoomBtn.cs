/*
 * Lobby list entry that shows a room's display name and joins that room when clicked.
 */
using UnityEngine;

public class RoomBtn : MonoBehaviour {
	public UILabel labelName;
	public UILabel labelNumber;

	string roomName;

	public RoomInfo roomInfo {
		set {
			roomName = value.name;

			object nickname;
			if ( value.customProperties.TryGetValue("cname",out nickname) ) {
				labelName.text = (string)nickname;
			}else {
				// Without a "cname" property, the label shows the room name up to the first '-';
				// for example, "abc-123" shows "abc".
				labelName.text = value.name.Split('-')[0];
			}
		}
	}

	public void OnClick() {
		BattleNet.instance.JoinRoom(roomName);
	}
}

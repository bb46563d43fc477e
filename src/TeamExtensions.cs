/*
 * Stores a player's team as a byte in the Photon custom property "team". A player without the
 * property reads as none.
 */
using ExitGames.Client.Photon;
using UnityEngine;

internal static class TeamExtensions
{
    public static PunTeams.Team GetTeam(this PhotonPlayer player)
    {
        object teamId;
        if (player.customProperties.TryGetValue("team", out teamId))
        {
            return (PunTeams.Team)(byte) teamId;
        }

        return PunTeams.Team.none;
    }

    public static void SetTeam(this PhotonPlayer player, PunTeams.Team team)
    {
        // This only warns; the property update below is still attempted.
        if (!PhotonNetwork.connectedAndReady)
        {
            Debug.LogWarning("JoinTeam was called in state: " + PhotonNetwork.connectionStateDetailed + ". Not connectedAndReady.");
        }

        PunTeams.Team currentTeam = player.GetTeam();
        // The property is sent only when the team actually changes, which avoids needless network
        // updates.
        if (currentTeam != team)
        {
            player.SetCustomProperties(new Hashtable() { { "team", (byte)team } });
        }
    }
}

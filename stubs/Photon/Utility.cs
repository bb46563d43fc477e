// Stand-in for Photon Unity Networking's utility scripts, as far as the game calls them: PunTeams' Team and
// SupportLogging, whose traffic logging the game switches.
public class PunTeams : UnityEngine.MonoBehaviour
{
    public enum Team : byte { none, red, blue }
}

public class SupportLogging : UnityEngine.MonoBehaviour
{
    public bool LogTrafficStats;
}

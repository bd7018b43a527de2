/*
 * Holds an app version string and an integer master version, with no behaviour.
 */
using UnityEngine;

public class GameInfo {
    public string app_version;
    public int master_version;
}

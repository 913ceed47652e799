/*
 * Copies ad unit IDs, the count value and the ShowFake flag from Unity Remote Settings into
 * GameData each time remote values update; GameData's setters persist them, so later launches load
 * them.
 */
using GalvoTec.Helper;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RemoteSetting : MonoBehaviour
{
  
  void Start()
  {
    RemoteSettings.Updated += RemoteSettingsUpdated;
  }

  void RemoteSettingsUpdated()
  {
    GameData.BannerId = RemoteSettings.GetString("IDBannerAndroid", "ca-app-pub-0000000000000000/0000000001");
    GameData.InterstitialId = RemoteSettings.GetString("IDInterAndroid", "ca-app-pub-0000000000000000/0000000002");
    GameData.RewardId = RemoteSettings.GetString("IDRewardAndroid", "ca-app-pub-0000000000000000/0000000003");
    GameData.CountTime = RemoteSettings.GetInt("CountTimeAndroid", 20);
    // Any nonzero remote value counts as true.
    GameData.IsShowFake = RemoteSettings.GetInt("ShowFake", 1) != 0;
  }
}

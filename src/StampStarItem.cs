/*
 * A stamp-card stage button. It pulses while its stage is active, and it shows the free sprite
 * when its index is below the event's _fc count. On tap it finds the event stage file and opens
 * the ready window. CoSelectStage stores the stage number, index and version in ManagerWorld's
 * static fields, then checks the local copy. It downloads from the CDN when that copy fails to
 * load, fails to parse or is 1024 bytes or less, decrypts and saves the download, and finally
 * opens WindowReady. A shared static click time throttles taps across all star items.
 */
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public class StampStarItem : MonoBehaviour {
    public UITexture _textureStar;
    public UILabel _textCount;
    public UISprite _spriteFree;
    public UITexture _collectScoreTexture;

    public int _index;

    [System.NonSerialized]
    public bool _activeStage = false;

    /// <summary>
    /// Static, so the 0.5-second tap throttle in BtnSelect applies across every star item, not per
    /// button.
    /// </summary>
    private static float clickTime = 0;

    private void Awake() {
    }

    private void Start() {
        // _activeStage can be set before Start, so the pulse is started here as well as from
        // ActiveStage.
        if (_activeStage)
            ActiveStage();

        bool isFreeSprite = false;
        // Items with _index below the event's _fc count show the free sprite; with _fc 3, items 0
        // to 2 are marked free.
        if (MonoSingleton<ManagerData>.Instance._eventStageData[WindowStamp._stampIndex]._fc > _index)
            isFreeSprite = true;

        if (isFreeSprite) {
            _spriteFree.gameObject.SetActive(true);
        } else {
            _spriteFree.gameObject.SetActive(false);
        }
    }

    public void ActiveStage() {
        // Enabling the collider lets the item receive input once its stage is active.
        GetComponent<Collider>().enabled = true;
        _activeStage = true;

        StartCoroutine(CoActiveStage());
    }

    private IEnumerator CoActiveStage() {
        // Child 1 is the part that pulses, and the loop runs as long as the coroutine does. timer
        // grows at 0.4 per second and wraps past 0.2, so the scale falls from 1.2 to about 1.0
        // over roughly half a second and then snaps back.
        Transform transScale = transform.GetChild(1);
        var timer = 0.0f;

        while (true) {
            timer += Time.deltaTime * 0.4f;
            if (timer > 0.2f)
                timer = 0;

            transScale.localScale = Vector3.one * (1.2f - timer);

            yield return null;
        }
    }

    private void BtnSelect() {
        // Ignores taps within 0.5 seconds of the last one from any star item. The time is recorded
        // before the other checks, so a tap rejected by them still restarts the window.
        if (Time.time - clickTime < 0.5f) {
            return;
        }
        clickTime = Time.time;
        if (ManagerWorld.instanse == null) {
            return;
        }
        if (!ManagerData._dataSuccess) {
            return;
        }
        StartCoroutine(CoSelectStage());
    }

    private IEnumerator CoSelectStage() {
        // Event stages are numbered from 5001 by stamp index, and the zero-based _index becomes a
        // one-based stage index.
        var stageUao = WindowStamp._stampIndex + 5001;
        var stageIndex = _index + 1;
        var stageVer = MonoSingleton<ManagerData>.Instance._eventStageData[WindowStamp._stampIndex]._stageVersion;

        // set static vars in manager world to selected stage data
        ManagerWorld._selectStage = stageUao;
        ManagerWorld._selectStageEventStage = stageIndex;
        ManagerWorld._selectStageEventStageVer = stageVer;

        // Example: stamp index 2, item 4 and version 1 give stage 5003, then 003 + 05 + -1 + .xml,
        // so 00305-1.xml.
        string stageName =
            string.Format("{0:D3}", ManagerWorld._selectStage - 5000) +
            string.Format("{0:D2}", ManagerWorld._selectStageEventStage) +
            "-" + ManagerWorld._selectStageEventStageVer + ".xml";

        // try the locally stored stage first
        var loadFromWWW = false;
        var localPath = Global.localPath + "/asset/" + stageName;
        // Any load error, a size of 1024 bytes or less, or a parse failure sets loadFromWWW so the
        // CDN copy is fetched.
        using (var www = new WWW(localPath)) {
            yield return www;
            if (www.error == null) {
                try {
                    var mapSize = www.bytes.Length;
                    // Small files are treated as corrupt; throwing sends them to the same
                    // delete-and-download path as a parse failure.
                    if (mapSize > 1024) {
                        var textReader = new StringReader(www.text);
                        var serializer = new XmlSerializer(typeof(XMLStageSave));
                        var stageData = serializer.Deserialize(XmlReader.Create(textReader, new XmlReaderSettings { XmlResolver = null })) as XMLStageSave;
                    } else {
                        throw new System.Exception();
                    }
                } catch {
                    // delete the file if it's corrupted
                    var stagePath = Application.persistentDataPath + "/asset/" + stageName;
                    File.Delete(stagePath);

                    loadFromWWW = true;
                }
            } else {
                loadFromWWW = true;
            }
        }

        // load stage data from CDN if no local one exists or it's corrupted
        if (loadFromWWW) {
            // The network indicator is shown before the request and removed after it, whether or
            // not the download succeeded.
            NetworkBony.AddNetworkBony(0f);
            using (var www = new WWW(Global.cdnAddress + "/eventstage/" + stageName)) {
                yield return www;
                // An error or an empty body skips the parse and save, and control still goes on to
                // open WindowReady below.
                if (www.error == null && www.text.Length > 0) {
                    try {
                        var mapSize = www.bytes.Length;
                        if (mapSize > 1024) {
                            var textReader = new StringReader(www.text);
                            var serializer = new XmlSerializer(typeof(XMLStageSave));
                            var stageData = serializer.Deserialize(XmlReader.Create(textReader, new XmlReaderSettings { XmlResolver = null })) as XMLStageSave;

                            // decrypt
                            string loadString = stageName;
                            var key = ManagerCdn.filekey;
                            // The stage file name is spliced into the file key at index 4 and cut
                            // back to the key's length, so each stage file gets its own key.
                            key = key.Insert(4, loadString);
                            key = key.Substring(0, ManagerCdn.filekey.Length);
                            ManagerCdn.Decrypt256(stageData.data, key);

                            // save to local path
                            var arrInput = System.Text.Encoding.UTF8.GetBytes(www.text);
                            // FileMode.Create replaces any existing file of the same name.
                            var fs = new FileStream(Application.persistentDataPath + "/asset/" + stageName, FileMode.Create);
                            fs.Seek(0, SeekOrigin.Begin);
                            fs.Write(arrInput, 0, arrInput.Length);
                            fs.Close();

                            www.Dispose();
                        } else {
                            throw new System.Exception();
                        }
                    } catch {
                        // delete the file if it's corrupted
                        var stagePath = Application.persistentDataPath + "/asset/" + stageName;
                        File.Delete(stagePath);

                        // A download that fails to parse or is too small deletes the local file
                        // and reboots through ManagerCommand.
                        ManagerCommand.ReBoot();
                    }
                }
                NetworkBony.RemoveNetworkBony();
            }
        }

        yield return null;

        // show stage select menu if it isn't open yet
        if (WindowReady.instance == null) {
            ManagerMenu.instance.OpenWindow("WindowReady", true, false, null);
        }
    }
}

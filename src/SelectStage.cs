/*
 * Turns a tap on the world map into a stage selection. Start records screen aspect ratios, and
 * OnClick maps the last touch point into the root's unscaled space. It then measures the distance
 * to every normal stage, to each stage's friend marker and to every extreme stage. The closest hit
 * under 60 units goes to ManagerWorld. Presses less than half a second apart are ignored, and
 * nothing happens until ManagerWorld exists and ManagerData reports its data loaded.
 */
using UnityEngine;

public class SelectStage : MonoBehaviour
{
    //----------------------------------------------------------------------
    public UIRoot _root;

    private float _screenRatio;

    //----------------------------------------------------------------------
    private float _screenRatioEx = 1f;
    //----------------------------------------------------------------------
    private float _height = 1000f;

    //----------------------------------------------------------------------
    private void Start()
    {
        _height = Screen.height;
        float _ratio = ((float)Screen.height / (float)Screen.width);
        // Example: a 1080 wide by 1920 high screen gives a height/width of about 1.778, so
        // _screenRatio is about 1.0 and _screenRatioEx is 1.5 / 1.778, about 0.84.
        _screenRatio = 1.7777778f / ((float)Screen.height / (float)Screen.width);
        _screenRatioEx = 1.5f/_ratio;
    }

    float clickTime;

    //----------------------------------------------------------------------
    private void OnClick()
    {
        int _stageIndexEx = -1;     // 클릭한 친구 스테이지 인덱스
        int _stageExIndex = -1;     // 클릭한 익스트림 인덱스
        int _stageIndexEx2 = -1;    // 클릭한 익스트림 지역 인덱스
        float _distanceEx = 80f;

        int _stageIndex = -1;      // 클릭한 노말 스테이지 인덱스
        float _distance = 80f;

        int _stageIndexExEx = -1;          // 클릭한 월드Ex 인덱스
        float _distanceExEx = 80f;
        
        // A press within 0.5 seconds of the last accepted one is dropped without refreshing
        // clickTime, so the window counts from the last accepted press.
        if (Time.time - clickTime < 0.5f)
            return;
        else
            clickTime = Time.time;

        if (ManagerWorld.instanse == null)
            return;

        if (!ManagerData._dataSuccess)
            return;

        // Dividing by the root's x scale undoes UI scaling. The half manualHeight shift puts the
        // point in the same space as an item's local position plus its parent's local position.
        Vector3 tempPos = UICamera.lastWorldPosition / _root.transform.localScale.x;
        tempPos.y += _root.manualHeight * 0.5f;

        // 노말 월드.
        foreach (StageItem __item in ManagerWorld.instanse._listStage)
        {
            // The scan stops at the first null entry, so stages after it are never considered.
            if (__item == null)
                break;

            // The hit point sits 10 units above the stage and the friend marker 40 units. The
            // starting value of 80 means only stages closer than 80 can be picked.
            Vector3 pos = __item._transform.localPosition + __item._transform.parent.localPosition + Vector3.up * 10f - tempPos;
            float d = pos.magnitude;

            if (d < _distance)
            {
                // Stored zero-based, so ManagerWorld.SelectStage receives the stage's _stageIndex
                // minus one.
                _stageIndex = __item._stageIndex - 1;

                _distance = d;
            }

            if (__item._userFriend != null)
            {
                Vector3 posEx = __item._transform.localPosition + __item._transform.parent.localPosition + Vector3.up * 40f - tempPos;
                float dEx = posEx.magnitude;

                if (dEx < _distanceEx)
                {
                    _stageIndexEx = __item._stageIndex - 1;

                    _distanceEx = dEx;
                }
            }
        }

        // 스토리 월드 익스트림.
        foreach (StageItem __item in ManagerWorld.instanse._listStageEx)
        {
            if (__item == null)
                break;

            Vector3 pos = __item._transform.localPosition + __item._transform.parent.localPosition + Vector3.up * 10f - tempPos;
            float d = pos.magnitude;

            if (d < _distanceExEx)
            {
                _stageIndexEx2 = __item._localIndex;
                _distanceExEx = d;

                // Extreme stages pass their own _stageIndex unchanged, together with
                // _stageExIndex.
                _stageIndexExEx = __item._stageIndex;
                _stageExIndex = __item._stageExIndex;
            }
        }

        int _clickMode = 0;

        // When the nearest normal stage lies beyond the player's _stagePos and a friend marker was
        // hit, the normal stage is ruled out so the friend marker or an extreme stage wins.
        if (MonoSingleton<ManagerData>.Instance._myProfile._stagePos < _stageIndex)
        {
            if (_stageIndexEx != -1)
                _distance = float.MaxValue;
        }

        float _minDistance = _distance;

        // Strict comparisons send ties to the earlier mode, in the order normal, friend, extreme.
        // Example: normal 30, friend 25, extreme 50 gives mode 1.
        if (_distanceEx < _minDistance)
        {
            _minDistance = _distanceEx;
            _clickMode = 1;
        }
        if (_distanceExEx < _minDistance)
        {
            _minDistance = _distanceExEx;
            _clickMode = 2;
        }
        // Even the closest candidate must be under 60 units; hits between 60 and 80 are found but
        // ignored.
        if (_minDistance < 60f)
        {
            if (_clickMode == 0)
            {
                // Mode 0 passes the zero-based normal index, mode 1 the friend stage's zero-based
                // index, mode 2 the extreme stage's index and its _stageExIndex.
                ManagerWorld.instanse.SelectStage(_stageIndex);
            }
            else if (_clickMode == 1)
            {
                ManagerWorld.instanse.SelectStageUser(_stageIndexEx);
            }
            else if (_clickMode == 2)
            {
                ManagerWorld.instanse.SelectStageEx(_stageIndexExEx, _stageExIndex);
            }
        }

    }
}

/*
 * Moves a background cloud sideways across a band near the top of the view and recycles it at the
 * far edge. Start fixes the edge at 445 and picks a random speed, and Init scatters the cloud with
 * random alpha, height and scale. Update drifts it right, or left at ten times the speed in battle
 * mode. Once the cloud passes ±445, Update calls Reset to re-randomize it and place it back at the
 * starting edge.
 */
using UnityEngine;

public class BackgroundCloud : MonoBehaviour
{
    Transform _transform;
    public UITexture _sprite;
    [System.NonSerialized]
    public Vector3 _initScale;
    [System.NonSerialized]
    public float _speed;
    float initPosX;
    float maxPosX;
    [System.NonSerialized]
    public float minPosY = 500f;
    [System.NonSerialized]
    public float maxPosY = 600f;

    void Awake()
    {
        _transform = transform;
        _initScale = _transform.localScale;
    }
	// Use this for initialization
	void Start ()
	{
	    maxPosX = 445f;
		_speed = Random.Range(2f, 20f);
		Init();
	}
	
    public void Init()
    {
        Color color = _sprite.color;
        color.a = Random.Range(0.7f, 1f);
        _sprite.color = color;
        // x falls within ±400.5 (0.9 of 445); the int Random.Range gives a height from 500 to 599.
        _transform.localPosition = new Vector3(Random.Range(-maxPosX, maxPosX) * 0.9f, Random.Range(500, 600), _transform.localPosition.z);
        Vector3 scale = _initScale;
        // Random.Range(-1, 1) with ints returns -1 or 0, so each axis either shrinks by 0.1 or
        // stays as it was.
        scale.x += Random.Range(-1, 1) * 0.1f;
        scale.y += Random.Range(-1, 1) * 0.1f;
        transform.localScale = scale;
        
        initPosX = -maxPosX;
    }

    void Reset()
    {
        Color color = _sprite.color;
        color.a = Random.Range(0.7f, 1f);
        _sprite.color = color;


        Vector3 scale = _initScale;
        scale.x += Random.Range(-1, 1) * 0.01f;
        scale.y += Random.Range(-1, 1) * 0.01f;
        transform.localScale = scale;

        _speed = Random.Range(2f, 20f);
        // initPosX is -445, so battle-mode clouds restart at +445 and travel left, while others
        // restart at -445 and travel right.
        if (ManagerBlock._clearType == GameClearType.BATTLE_MODE)
        {
            _transform.localPosition = new Vector3(-initPosX, Random.Range(500, 600), _transform.localPosition.z);
        }
        else
        {
            _transform.localPosition = new Vector3(initPosX, Random.Range(500, 600), _transform.localPosition.z);
        }
    }
	
	// Update is called once per frame
	void Update () {
	    if (ManagerBlock._clearType == GameClearType.BATTLE_MODE)
	    {
	        _transform.localPosition += new Vector3(_speed * Global._deltaTime * -10f, 0f, 0f);
	        if (_transform.localPosition.x <= -maxPosX)
	        {
	            Reset();
	        }
	    }
	    else
	    {
	        _transform.localPosition += new Vector3(_speed * Global._deltaTime, 0f, 0f);
	        if (_transform.localPosition.x >= maxPosX)
	        {
	            Reset();
	        }   
	    }
	}
}

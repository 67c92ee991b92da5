/*
 * Chooses a resolution level from screen DPI and scales and positions GUI rects in a coordinate
 * space whose origin is a movable, rotatable centre. Update keeps matrixCenter at the screen
 * middle plus an offset, and rebuilds the translate-rotate-scale matrix when the angle, centre or
 * scale change. GUI code sets GUI.matrix to it and gets rects from the ScaledRect helpers, which
 * subtract matrixCenter so that corner distances still refer to the real screen edges. AlignInput
 * maps screen input back into that space. Callers reach the single scene instance through the
 * static instance property.
 */
using UnityEngine;

public class ScreenCtrl : MonoBehaviour
{
    private static ScreenCtrl s_Instance = null;

    public int currentLevel;

    // These are the resource path of resources to load
    // depending on the resolution
    public float[] dpi = new float[] { 0f, 210f };
    public int[] screenWidth = new int[] { 480, 960 };
    public string[] resourcePath = new string[] { "200percent/", "200percent/" };
    public float[] scaleFactor = new float[] { 1f, 2f };

    // Where's the game rotated from?
    public bool centerMatrixOnScreen = true;
    public float matrixAngle;
    public Matrix4x4 matrix = Matrix4x4.identity;
	private float prevMatrixAngle = -1;

	public Vector3 matrixCenter = Vector3.zero;
	public Vector3 matrixCenterOffset = Vector3.zero;
	public Vector3 matrixScale = Vector3.one;
	private Vector3 prevMatrixCenter;
	private Vector3 prevMatrixCenterOffset;
	private Vector3 prevMatrixScale;
		
	private Vector3 matpos;
	
	private int savedScreenWidth;
	private int savedScreenHeight;
	
	public bool showDebugInfo;
	
	private Quaternion quat = Quaternion.identity;


	/// <summary>
	/// Finds and caches the scene instance on first use; when none exists it logs a warning and
	/// returns null.
	/// </summary>
	public static ScreenCtrl instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(ScreenCtrl)) as ScreenCtrl;

                if (s_Instance == null)
                {
                    Debug.LogWarning("Could not locate an ScreenCtrl object. " + "You have to have exactly one ScreenCtrl in the scene.");
                }
            }
            return s_Instance;
        }
    }

    public void Awake()
    {
        Debug.Log("ScreenCtrl: " + Screen.width + "x" + Screen.height + " @ " + Screen.dpi + " dpi");

        // Handle scaling flags & resource folder
        if (Screen.dpi > 1)
        {
            for (int i = 0; i < this.dpi.Length; i++)
            {
                if (Screen.dpi > this.dpi[i])
                    this.currentLevel = i;
            }
        }
    }

    public float ScaleFactor
    {
        get
        {
            return this.scaleFactor[this.currentLevel];
        }
    }

    public string ResourcePath
    {
        get
        {
            return this.resourcePath[this.currentLevel];
        }
    }

    
        // Rect-related methods
        public Rect ScaledRect(float x, float y, float width, float height)
	{
		return ScaledRect(new Rect(x, y, width, height));
	}

	public Rect ScaledRect(Rect baseRect)
	{
		baseRect.x *= this.ScaleFactor;
		baseRect.y *= this.ScaleFactor;
		baseRect.width *= this.ScaleFactor;
		baseRect.height *= this.ScaleFactor;
		return baseRect;
	}

	public Rect ScaledRectTopLeft(float xDistanceFromCorner, float yDistanceFromCorner, float width, float height)
	{
		return ScaledRectTopLeft(new Rect(xDistanceFromCorner, yDistanceFromCorner, width, height));
	}

	// Takes a rectangle, where the x/y values points to the distance from the top-left corner of the
	// screen and scales it relative to the screen resolution.  Also positions it relative to the gui
	// coordinate space.
	public Rect ScaledRectTopLeft(Rect baseRect)
	{
		baseRect.x = -this.matrixCenter.x + baseRect.x * this.ScaleFactor;
		baseRect.y = -this.matrixCenter.y + baseRect.y * this.ScaleFactor;
		baseRect.width *= this.ScaleFactor;
		baseRect.height *= this.ScaleFactor;
		return baseRect;
	}

	public Rect ScaledRectTopRight(float xDistanceFromCorner, float yDistanceFromCorner, float width, float height)
	{
		return ScaledRectTopRight(new Rect(xDistanceFromCorner, yDistanceFromCorner, width, height));
	}

	public Rect ScaledRectTopRight(Rect baseRect)
	{
		// Measures from the right edge. With a width of 960, matrixCenter.x 480, x 5, width 200
		// and scale 2, x is 960 - 480 - 410 = 70, so the right edge at 470 sits 10 pixels inside
		// the screen edge at 480.
		baseRect.x = Screen.width - this.matrixCenter.x - (baseRect.x + baseRect.width) * this.ScaleFactor;
		baseRect.y = -this.matrixCenter.y + baseRect.y * this.ScaleFactor;
		baseRect.width *= this.ScaleFactor;
		baseRect.height *= this.ScaleFactor;
		return baseRect;
	}

	public Rect ScaledRectBottomLeft(float xDistanceFromCorner, float yDistanceFromCorner, float width, float height)
	{
		return ScaledRectBottomLeft(new Rect(xDistanceFromCorner, yDistanceFromCorner, width, height));
	}

	public Rect ScaledRectBottomLeft(Rect baseRect)
	{
		baseRect.x = -this.matrixCenter.x + baseRect.x * this.ScaleFactor;
		// Measures from the bottom edge in the same way the right-aligned x is measured from the
		// right edge.
		baseRect.y = Screen.height - this.matrixCenter.y - (baseRect.y + baseRect.height) * this.ScaleFactor;
		baseRect.width *= this.ScaleFactor;
		baseRect.height *= this.ScaleFactor;
		return baseRect;
	}

	public Rect ScaledRectBottomRight(float xDistanceFromCorner, float yDistanceFromCorner, float width, float height)
	{
		return ScaledRectBottomRight(new Rect(xDistanceFromCorner, yDistanceFromCorner, width, height));
	}

	public Rect ScaledRectBottomRight(Rect baseRect)
	{
		baseRect.x = Screen.width - this.matrixCenter.x - (baseRect.x + baseRect.width) * this.ScaleFactor;
		baseRect.y = Screen.height - this.matrixCenter.y - (baseRect.y + baseRect.height) * this.ScaleFactor;
		baseRect.width *= this.ScaleFactor;
		baseRect.height *= this.ScaleFactor;
		return baseRect;
	}

	public Rect ScaledRectCenter(float xDistanceFromCorner, float yDistanceFromCorner, float width, float height)
	{
		return ScaledRectCenter(new Rect(xDistanceFromCorner, yDistanceFromCorner, width, height));
	}

	public Rect ScaledRectCenter(Rect baseRect)
	{
		// Centres the rect on the screen middle, with x and y as offsets from it. With a width of
		// 960, the centre at 480, x 0, width 32 and scale 2, x is -480 + 480 - 16 * 2 = -32 and
		// the width is 64.
		baseRect.x = -this.matrixCenter.x + Mathf.Round(Screen.width*0.5f) + (baseRect.x - Mathf.Round(baseRect.width*0.5f)) * this.ScaleFactor;
		baseRect.y = -this.matrixCenter.y + Mathf.Round(Screen.height * 0.5f) + (baseRect.y - Mathf.Round(baseRect.height * 0.5f)) * this.ScaleFactor;
		baseRect.width *= this.ScaleFactor;
		baseRect.height *= this.ScaleFactor;
		return baseRect;
	}

	public Rect FullScreenRect()
	{
		return new Rect(-this.matrixCenter.x, -this.matrixCenter.y, Screen.width, Screen.height);
	}

	// Vector2 methods
	public Vector2 ScaledVector2(float x, float y)
	{
		return ScaledVector2(new Vector2(x, y));
	}

	public Vector2 ScaledVector2(Vector2 baseVector2)
	{
		return baseVector2 * this.ScaleFactor;
	}

	public Vector2 AlignInput(Vector2 input)
	{
		// Flips y because input positions count from the bottom of the screen while GUI
		// coordinates count from the top; the inverse matrix then undoes the centre translation,
		// rotation and scale.
		Vector3 pos = new Vector3(input.x, Screen.height - input.y, 0);
		Vector3 n = this.matrix.inverse.MultiplyPoint3x4(pos);
		return new Vector2(n.x, n.y);
	}

	void CheckScreenDimensions()
	{
		// Recomputes only when the screen size or the offset changed. With centring off,
		// matrixCenter is left as set externally, but the saved values are still updated.
		if (Screen.width != this.savedScreenWidth || Screen.height != this.savedScreenHeight || this.matrixCenterOffset != this.prevMatrixCenterOffset)
		{
			if(this.centerMatrixOnScreen == true)
			{
				this.matrixCenter.x = Mathf.Round(Screen.width*0.5f) + this.matrixCenterOffset.x;
				this.matrixCenter.y = Mathf.Round(Screen.height*0.5f) + this.matrixCenterOffset.y;
			}

			this.savedScreenWidth = Screen.width;
			this.savedScreenHeight = Screen.height;

            this.prevMatrixCenterOffset = this.matrixCenterOffset;
        }
	}
	
	private void Update()
	{
		this.CheckScreenDimensions();

		if(this.matrixAngle!=this.prevMatrixAngle)
		{
			this.quat.eulerAngles = new Vector3(0, 0, this.matrixAngle);
		}

        // Since prevMatrixAngle starts at -1, the first Update builds the matrix for any angle
        // other than -1.
        if (this.matrixAngle != this.prevMatrixAngle || this.matrixCenter != this.prevMatrixCenter || this.matrixScale != this.prevMatrixScale)
        {
			this.matrix = Matrix4x4.TRS(this.matrixCenter, this.quat, this.matrixScale);
            this.prevMatrixAngle = this.matrixAngle;
            this.prevMatrixCenter = this.matrixCenter;
            this.prevMatrixScale = this.matrixScale;
        }
    }

    void OnGUI()
    {
        if (this.showDebugInfo == true)
        {
            GUI.matrix = this.matrix;
            // The debug label is drawn 5 units from the bottom-right corner, scaled by the current
            // level.
            GUI.Label(this.ScaledRectBottomRight(5, 5, 200, 40), Screen.width + "x" + Screen.height + "px @ " + Screen.dpi.ToString("0.00") + " dpi");
        }
    }
}

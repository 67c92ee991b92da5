/*
 * Draws a spinning texture through the immediate-mode GUI while on is set, placed at ScreenCtrl's
 * matrix centre plus an offset. Show and Hide only toggle on and store the offset, and OnGUI does
 * the drawing each GUI pass.
 */
using UnityEngine;

public class LoadingIndicator : MonoBehaviour {
    public bool on;
    public Texture2D loadingIndicatorTex;

    private Quaternion quat = Quaternion.identity;
    private Matrix4x4 matrix = Matrix4x4.identity;
    public float speedFactor = 200.0f;

    private Rect texRect = new Rect(0, 0, 32, 32);
    private Vector2 offset = Vector2.zero;

    /// <summary>
    /// The rect size is read from the inspector-assigned texture before it is replaced by the asset
    /// of the same name under ScreenCtrl.ResourcePath. If that asset does not exist, the texture
    /// becomes null.
    /// </summary>
    private void Start()
    {
        this.texRect.width = loadingIndicatorTex.width;
        this.texRect.height = loadingIndicatorTex.height;
        this.loadingIndicatorTex = Resources.Load(ScreenCtrl.instance.ResourcePath + this.loadingIndicatorTex.name, typeof(Texture2D)) as Texture2D;
    }

    public void Show()
    {
        Show(Vector2.zero);
    }

    /// <summary>
    /// The offset is in unscaled units; OnGUI multiplies it by ScreenCtrl.ScaleFactor.
    /// </summary>
    public void Show(Vector2 pos)
    {
        this.offset = pos;
        this.on = true;
    }

    public void Hide()
    {
        this.on = false;
    }

    void OnGUI()
    {
        if (this.on == true)
        {
            // The angle grows by speedFactor degrees per second of game time, 200 by default.
            this.quat.eulerAngles = new Vector3(0, 0, Time.time * this.speedFactor);
            // The pivot is the matrix centre plus the scaled offset. With matrixCenterOffset zero
            // and centring on, ScaledRectCenter returns a rect centred on that pivot, so the
            // texture spins in place.
            this.matrix = Matrix4x4.TRS(ScreenCtrl.instance.matrixCenter + new Vector3(this.offset.x, this.offset.y, 0) * ScreenCtrl.instance.ScaleFactor,  quat, Vector3.one);
  		    // GUI.matrix stays set for the remaining GUI calls in this pass.
  		    GUI.matrix = this.matrix;
  		    GUI.DrawTexture(ScreenCtrl.instance.ScaledRectCenter(this.texRect), this.loadingIndicatorTex);		
        }
    }
}

// Stand-ins for outside control and VR packages: the touch stick (CNAbstractController, read
// from the engine's input axes as a touch would set them), the gyro camera controller, the
// motion blur effect and the VR SDK's pointer input module and head.
using UnityEngine;

public class CNAbstractController : MonoBehaviour
{
    public float GetAxis(string axisName) => Input.GetAxis(axisName);
}

public class GyroController : MonoBehaviour { }

public class MotionBlur : MonoBehaviour
{
    public bool extraBlur;
    public float blurAmount;
}

public class GvrPointerInputModule : MonoBehaviour { }

public class GvrHead : MonoBehaviour { }

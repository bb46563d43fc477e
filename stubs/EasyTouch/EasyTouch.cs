// Stand-in for EasyTouch, the touch gesture library: the pinch events, raised by the host's pinch command.
public class Gesture
{
    public float deltaPinch;
}

public class EasyTouch
{
    public delegate void PinchInHandler(Gesture gesture);
    public delegate void PinchOutHandler(Gesture gesture);

    public static event PinchInHandler On_PinchIn;
    public static event PinchOutHandler On_PinchOut;

    /// <summary>The host's side: a pinch of the given pixels, positive outwards.</summary>
    public static void Pinch(float pixels)
    {
        var gesture = new Gesture { deltaPinch = System.Math.Abs(pixels) };
        if (pixels > 0) On_PinchOut?.Invoke(gesture);
        else if (pixels < 0) On_PinchIn?.Invoke(gesture);
    }
}

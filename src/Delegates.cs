/// <summary>
/// Global delegate signatures for inverting input, multi-touch and collider touch events, throttle
/// values with an in-air flag, and switching flight steering types.
/// </summary>
public delegate void InvertInputAction(bool invert);
public delegate void MultiTouchDelegate(ObserverMultiTouch touch);
public delegate void MultiTouchDispatchDelegate();
public delegate void ObserverColliderTouchEventHandler(ObserverTouch touch);
public delegate void SetThrottleVal(float val, bool inAir);
public delegate void SwitchGameSteeringFlightAction(FlightSimulatorTypes type);

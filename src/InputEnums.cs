// States that InputManagerBase keeps for a mouse button and for the pointer's movement
public enum ButtonEventType { Up, Down };

public enum MouseMovementState { Hold, MoveFromNothing, MoveToNothing, SwitchObjcts };

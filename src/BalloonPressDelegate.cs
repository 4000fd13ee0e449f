// Called when a talk balloon is pressed.
public delegate void BalloonPressDelegate();

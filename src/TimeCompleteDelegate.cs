/// <summary>
/// A callback signature that takes no arguments and returns nothing.
/// </summary>
public delegate void TimeCompleteDelegate();

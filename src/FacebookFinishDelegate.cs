/// <summary>
/// Called once a Facebook login attempt has finished, with whether the user is signed in.
/// </summary>
public delegate void FacebookFinishDelegate(bool success);

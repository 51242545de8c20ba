/// <summary>
/// Subclass of Pushwoosh that adds no members; all behaviour comes from its base.
/// </summary>
public class PushNotificationsIOS : Pushwoosh {

}

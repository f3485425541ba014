/// <summary>
/// The trigger passed to a UserDelegateFun.
/// </summary>
public class UserDelegateTriggle
{
}

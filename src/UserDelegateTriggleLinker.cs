/// <summary>
/// The trigger linker passed to a UserDelegateLinkerFun.
/// </summary>
public class UserDelegateTriggleLinker
{
}

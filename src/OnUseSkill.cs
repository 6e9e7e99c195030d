/// <summary>
/// Void callback signature; any method taking no arguments and returning nothing matches.
/// </summary>
public delegate void OnUseSkill();

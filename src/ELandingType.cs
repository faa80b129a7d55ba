/// <summary>
/// Quality of a landing, from the landing zone the aircraft stops in; None is outside every zone.
/// </summary>
public enum ELandingType {
    None,
    Good,
    Great,
    Perfect,
}

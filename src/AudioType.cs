/*
 * Kinds of voice lines a pedestrian or the hero plays (PedestrianSound.PlayAudio picks the clips).
 */
public enum AudioType
{
    FallFromBuilding,
    PlayerNearBy,
    StealingCar,
    KilledPedestrian,
    Abuse,
    ProvokePedestrian,
    TriggerEnter,
    TriggerExit,
    WebShoot,
    HereToHelpYou,
    HoldTight,
    TakeCare
}

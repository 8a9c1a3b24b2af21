/*
 * Action ids passed as ints by the hero's animation events to PedestrianAnimator.
 */
namespace ZENVOVIK
{
    public enum ActionType
    {
        ThrowGrenade,
        PlantTimerBomb,
        SpiderHandStart,
        SpiderHandEnd,
        Climb
    }
}

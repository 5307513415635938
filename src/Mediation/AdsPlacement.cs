namespace Mediation
{
    public enum AdsPlacement
    {
        periodic,
        monster,
        crystal_bank,
        crytstal_not_enough,
        money_box,
        mission,
        gold_booster,
        monster_evolve,
        chest_open
    }
}

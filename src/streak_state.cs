/*
 * Lists three streak outcomes: it grows, stays the same, or resets.
 */
namespace SquadHero
{
    enum streak_state
    {
       increase, same, reset
    };
}

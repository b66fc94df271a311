/*
 * Declares the hit contract: TakeHit gets the other collidable and damage, returns an int.
 */
namespace SquadHero
{
    public interface Collidable
    {
        int TakeHit(Collidable col, int damage);
    }
}

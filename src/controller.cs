/*
 * Names the inputs: five colours, strums, whammy, pitch, start, back, restart.
 */
namespace SquadHero
{
    enum controller 
    {
         green, red, yellow, blue, orange, strumup, strumdown, whammy, pitch, start, back, restart
    };
}

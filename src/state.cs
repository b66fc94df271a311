namespace SquadHero
{
    enum state 
    {
        /// <summary>
        /// GameRenderer compares the integer values, so reordering these changes what gets drawn
        /// for each state.
        /// </summary>
        splash, menu, play, pause, end
    };
}

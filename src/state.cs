namespace SquadHero
{
    enum state 
    {
        /// <summary>
        /// Logic keeps the game state as the int value of these (gameState), and the renderers
        /// compare that int with them.
        /// </summary>
        splash, menu, play, pause, end
    };
}

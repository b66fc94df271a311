using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace SquadHero
{
    /// <summary>
    /// Owns the game state machine: turns input messages into squad moves and shots, runs
    /// collisions, spawning and scoring while running, and pushes state to the renderers through
    /// the message manager. States are plain ints: 0 splash, 1 menu, 2 run, 3 pause, 4 game over.
    /// </summary>
    public class Logic : GameComponent
    {

        const int FIRE_DELAY = 200; // in milliseconds
        const int PAUSE_DELAY = 300; // in milliseconds
        const int MOVE_DELAY = 200; // in milliseconds

        /// <summary>
        /// Overwritten by the menu choice (2, 3 or 5 lanes) before Initialize runs, so margin,
        /// lane_unit and the squad size all follow it.
        /// </summary>
        int LANE_COUNT = 5;
        int MAX_MULTIPLIER_FOR_POWERUP_SOUND = 70;

        private ApplicationLayer main;
        private MessageManager msg_manager;
        private EnemyDirector enemy_director;

        private int screenW;
        private int screenH;

        public int gameState = (int)state.splash; // 0=splash 1=menu 2=run 3=pause 4=gameover

        public Squad squad; // the squad object
        private List<Bullet> squad_bullets; // all bullets on screen from squad
        private Vector2 gun_barrel; // the tip of the gun barrel location
        private float stdBulletRate; // speed of each squad bullet

        private List<Enemy> enemies; // all current enemy ships on screen
        public List<Explosion> explosions;
        public List<Explosion> radialExplosions;
        public List<Lightning> lightningRows;
        public List<Lightning> lightningCols;

        /// <summary>
        /// Static so Squad and MessageManager can convert lanes to pixels without a Logic
        /// reference; set by the last Initialize call, so all positions assume that lane count.
        /// </summary>
        private static int lane_unit; // how many pixels a single lane measures
        private static int margin; // the vertical margins located on the screen top and bottom

        public double score = 0; // the current game score
        public double highscore = 0; // the all-time game score
        private double runDelay = 0; // ms since last run method
        public float enemySpeed; // speed at which enemies move across the screen
        private double enemyTimer = 0; // overall timer
        private double spawnInterval; // determines independent enemy movement
        private double baseSpawnInterval; // initial base interval that is altered over time
        private int enemiesPerSpawn; // how many enemies appear on the screen
        private float backgroundSpeed; // speed at which the planet backgrounds move
        private float backgroundMoveDistance; // how far the planet backgrounds move
        public Vector2 backgroundPosn = Vector2.Zero; // where the planet backgrounds are located
        private Random randomizer = new Random();

        public int enemiesKilled = 0; // how many enemies have been destroyed at the time of measuring
        public double multiplier; // multiplier that determines score value for killing enemies in succession
        public int level = 0; // whats difficulty does the game know the player has reached

        private Texture2D[] ship2D; // all different types of ship textures
        private Texture2D[] enemy2D; // all different types of enemy textures
        private Texture2D bullet2D; // normal bullet texture

        private SoundEffectInstance background_music; // looping background music

        // widgets
        public Vector2[] widgetPosns = new Vector2[(int)Utils.WidgetEnum.LENGTH];
        public bool[] activeWidgets = new bool[(int)Utils.WidgetEnum.LENGTH];

        // time counters
        private double storedGameTime;
        /// <summary>
        /// Keyed by player type, and entries are reset rather than re-added so that re-initializing
        /// keeps the dictionary valid.
        /// </summary>
        private Dictionary<int, double> lastFireTimes = new Dictionary<int, double>(); // holds the last fire times of all player ships on the squad
        private double lastPauseTime; // holds the last time the game state was switched
        private double lastMoveTime; // holds the last time a player ship swapped rows
        
        public Logic(ApplicationLayer game)
            : base(game)
        {
            main = game;
            msg_manager = main.msg_manager;
            ship2D = main.ship2D;
            enemy2D = main.greenenemy2D;
            bullet2D = main.bullet2D;
            screenW = main.SCREENW;
            screenH = main.SCREENH;
        }

        /// <summary>
        /// Sets the lane count first because Initialize derives margin and lane_unit from it.
        /// </summary>
        public void Initialize(int lanes)
        {
            LANE_COUNT = lanes;
            Initialize();
        }

        public override void Initialize()
        {

            // Integer division: 5 lanes give a margin of 100 px; on a 1080 px screen lane_unit is
            // (1080 - 200) / 5 = 176 px.
            margin = 500 / LANE_COUNT;
            lane_unit = (screenH - 2 * margin) / LANE_COUNT;

            // Every restart path puts the game back on the splash state; callers that want another
            // state assign gameState right after this call.
            gameState = (int)state.splash;

            score = 0;
            multiplier = 1;
            enemySpeed = 1;
            baseSpawnInterval = 3000;
            spawnInterval = baseSpawnInterval;
            level = 0;
            enemiesKilled = 0;
            enemyTimer = 0;
            runDelay = 0;
            backgroundSpeed = enemySpeed * 0.4f;
            explosions = new List<Explosion>();
            radialExplosions = new List<Explosion>();
            lightningRows = new List<Lightning>();
            lightningCols = new List<Lightning>();


            squad = new Squad(LANE_COUNT, ship2D[0].Width, ship2D[0].Height);
            stdBulletRate = 60;
            enemiesPerSpawn = 1;
            backgroundMoveDistance = 15;

            // initialize player timers
            foreach (Player p in squad.formation) {
                if (lastFireTimes.ContainsKey(p.type))
                {
                    lastFireTimes[p.type] = 0;
                }
                else
                {
                    lastFireTimes.Add(p.type, 0);
                }
            }

            // widget posns
            for (int i = 0; i < (int)Utils.WidgetEnum.LENGTH; i++)
            {
                widgetPosns[i] = new Vector2(50 + 110*i, screenH - 120);
            }
            // echo widget posns to sub-managers;
            msg_manager.UpdateWidgets(widgetPosns);
            
            squad_bullets = new List<Bullet>();
            enemies = new List<Enemy>();

            enemy_director = new EnemyDirector(msg_manager, screenW, enemy2D, randomizer, LANE_COUNT);

            // Stops and releases the previous instance so music does not layer, and instances do
            // not pile up, on repeated restarts.
            if (background_music != null && background_music.State == SoundState.Playing)
            {
                background_music.Stop();
            }
            background_music?.Dispose();
            background_music = main.background_music.CreateInstance();
            background_music.IsLooped = true;
            background_music.Play();

            base.Initialize();

        }

        /// <summary>
        /// Fire messages are only collected here and resolved against the formation below, so one
        /// colour message fires at most one ship. Up and Down are accepted at most once per
        /// MOVE_DELAY, and the lerp window is exactly MOVE_DELAY long, so a rotation ends before
        /// the next can begin.
        /// </summary>
        public void AcceptMessage(List<int> msgs, Stack<float> values)
        {

            List<int> firedPlayers = new List<int>();

            foreach (int msg in msgs)
            {

                switch (gameState)
                {
                    case (int)state.play:

                        if (msg == Utils.Yellow)
                        {
                            firedPlayers.Add(msg);
                        }
                        else if (msg == Utils.Green)
                        {
                            firedPlayers.Add(msg);
                        }
                        else if (msg == Utils.Red)
                        {
                            firedPlayers.Add(msg);
                        }
                        else if (msg == Utils.Blue)
                        {
                            firedPlayers.Add(msg);
                        }
                        else if (msg == Utils.Orange)
                        {
                            firedPlayers.Add(msg);
                        }
                        else if (msg == Utils.Up)
                        {
                            if (storedGameTime >= lastMoveTime + MOVE_DELAY)
                            {
                                squad.rotating = true;
                                squad.start_lerp = storedGameTime;
                                squad.end_lerp = storedGameTime + MOVE_DELAY;
                                squad.SetDestUp();
                                lastMoveTime = storedGameTime;
                            }
                        }
                        else if (msg == Utils.Down)
                        {
                            if (storedGameTime >= lastMoveTime + MOVE_DELAY)
                            {
                                squad.rotating = true;
                                squad.start_lerp = storedGameTime;
                                squad.end_lerp = storedGameTime + MOVE_DELAY;
                                squad.SetDestDown();
                                lastMoveTime = storedGameTime;
                            }
                        }

                        break;
                    default:
                        break;
                }

                // state-dependent widget or button activation

                if (msg == Utils.Start)
                {
                    if (storedGameTime >= lastPauseTime + PAUSE_DELAY)
                    {
                        switch (gameState)
                        {
                            case (int)state.pause:
                                gameState = (int)state.play;
                                break;
                            case (int)state.play:
                                gameState = (int)state.pause;
                                break;
                            case (int)state.end:
                                background_music.Stop();
                                // Initialize sets gameState to splash, so the assignment after it must
                                // stay last or the game would fall back to the splash screen.
                                Initialize();
                                gameState = (int)state.menu;
                                break;

                        }
                        lastPauseTime = storedGameTime;
                    }
                }
                else if (gameState == (int)state.pause)
                {
                    // Orange restarts only from pause; in the run state the same message is a fire
                    // command.
                    if (msg == Utils.Orange)
                    {
                        background_music.Stop();
                        Initialize(LANE_COUNT);
                        gameState = (int)state.play;
                    }
                }
                else if (gameState == (int)state.menu)
                {
                    // Menu choice of difficulty: Green gives 2 lanes, Red 3, Yellow 5.
                    if (msg == Utils.Green)
                    {
                        LANE_COUNT = 2;
                        Initialize();
                        gameState = (int)state.play;
                    }
                    if (msg == Utils.Red)
                    {
                        LANE_COUNT = 3;
                        Initialize();
                        gameState = (int)state.play;
                    }
                    if (msg == Utils.Yellow)
                    {
                        LANE_COUNT = 5;
                        Initialize();
                        gameState = (int)state.play;
                    }
                }

                if (msg == Utils.Back)
                {
                    if (storedGameTime >= lastPauseTime + PAUSE_DELAY)
                    {
                        switch (gameState)
                        {
                            case (int)state.menu:
                                main.Exit();
                                break;
                            case (int)state.pause:
                            case (int)state.end:
                                gameState = (int)state.menu;
                                break;
                            // Back in the run state pauses; in the splash state it also jumps to
                            // pause.
                            default: // any other case
                                gameState = (int)state.pause;
                                break;
                        }
                        lastPauseTime = storedGameTime;
                    } 
                }

            }


            // update the squad bullets (handle bullets separately from movement because bullets translate at variable speeds independent of enemies and background speed
            int size;
            int j;
            foreach (Player p in squad.formation)
            {

                gun_barrel = new Vector2(p.posn.X + ship2D[0].Width, p.posn.Y + ship2D[0].Height / 2);
                size = firedPlayers.Count;

                // update bullets based on messages received
                j = 0;
                // Manual index loop, because matched messages are removed during the scan; j only
                // advances on a miss.
                while (j < size)
                {
                    // Firing needs the run state, a ship that is not switching lanes, and
                    // FIRE_DELAY ms since that colour last fired.
                    if ((firedPlayers[j].Equals(p.type)) && storedGameTime >= lastFireTimes[p.type] + FIRE_DELAY && !(p.traveling) && gameState == (int)state.play)
                    {
                        squad_bullets.Add(new Bullet(gun_barrel, bullet2D.Width, bullet2D.Height, p.type, screenW));
                        firedPlayers.RemoveAt(j); // removes the message so we don't list the same instruction for each player in the update
                        size--; // we decrement condition so simulate removal from a normal enumerative
                        main.laser_shot.Play();
                        lastFireTimes[p.type] = storedGameTime;
                    }
                    else
                    {
                        j++;
                    }
                }

            }

        }

        // lane and position relationship
        public static int LaneToPosn(int lane)
        {
            // Lane 2 with margin 100 and lane_unit 176 gives y = 452.
            return (lane) * lane_unit + margin;
        }

        // lane and position relationship
        public static int LaneToDisplacement(int lane, int size)
        {
            // Centre lane sits furthest right: with 5 lanes, lane 2 gives 120, and lanes 0 and 4
            // give 120 - 2*35 = 50, forming a chevron.
            return 120 - Math.Abs((size - 1) / 2 - lane) * 35;
        }

        // lane and position relationship
        public static float PosnToLane(Vector2 posn)
        {
            // Inverse of LaneToPosn, returned as a float so positions between lanes give
            // fractions.
            return (posn.Y - margin) / (lane_unit);
        }

        // adjusts squad bullet positions on screen
        private void MovePlayerBullets()
        {
            for (int b = 0; b < squad_bullets.Count; b++)
            {
                Bullet bullet = squad_bullets[b];
                // The bullet keeps its firing height; only X advances, by stdBulletRate px per
                // update.
                bullet.Move(bullet.posn.X + stdBulletRate, bullet.origin.Y);
                if (bullet.posn.X >= screenW)
                {
                    squad_bullets.Remove(bullet);
                }
            }
        }

        // adjusts enemy positions on screen
        private void MoveEnemies()
        {
            foreach (Enemy enemy in enemies)
            {
                enemy.Move(enemy.posn.X - enemySpeed, enemy.posn.Y);
            }
            foreach(Explosion boom in explosions)
            {
                boom.move(new Vector2(-enemySpeed, 0));
            }
            foreach (Explosion boom in radialExplosions)
            {
                boom.move(new Vector2(-enemySpeed, 0));
            }
        }

        private void ResetMultiplier()
        {
            main.powerdown_sound.Play();
            multiplier = 1;
        }

        // handles player-enemy collision
        private void RunSquadCollision(List<Enemy> enemies)
        {

            // Touching an enemy in the same lane kills both it and the ship and resets the
            // multiplier.
            for (int i = 0; i < squad.formation.Length; i++)
            {

                Player p = squad.formation[i];
                bool isWithinHorizBounds;
                bool isInSameLane;

                foreach (Enemy en in enemies)
                {

                    isWithinHorizBounds = en.posn.X > p.posn.X && en.posn.X < p.posn.X + p.width;
                    isInSameLane = en.lane == p.lane;
                    // check horizbound and same lane
                    if (isWithinHorizBounds)
                    {
                        if (isInSameLane)
                        {
                            p.TakeHit(en, 50); // kills player
                            en.health = 0; // kills enemy
                            ResetMultiplier();
                        }
                    }

                }

                // Runs after each ship so an enemy zeroed by one ship is removed before the next
                // ship's check.
                RemoveDeadEnemies();

            }

        }

        // handles player-bullet collision
        private void RunBulletCollision(List<Bullet> bullets,  List<Enemy> ships)
        {

            for (int i = 0; i < bullets.Count; i++)
            {

                Bullet b = bullets[i];
                bool isWithinHorizBounds;
                bool isInSameLane;
                int result; // the hit result to determine multiplier value changes

                foreach (Enemy s in ships)
                {

                    isWithinHorizBounds = b.posn.X > s.posn.X && b.posn.X < s.posn.X + enemy2D[0].Width;
                    // The vertical hit box is twice the enemy texture height.
                    isInSameLane = b.posn.Y > s.posn.Y && b.posn.Y < s.posn.Y + enemy2D[0].Height * 2;

                    // check horizbounds and samelane
                    if (isWithinHorizBounds)
                    {
                        if (isInSameLane)
                        {
                            // TakeHit result increase raises the multiplier by one and reset resets
                            // it; same leaves it unchanged. The bullet is always consumed by
                            // the first enemy it hits, and the next bullet takes its index.
                            result = s.TakeHit(b, 50);
                            switch (result)
                            {
                                case (int)streak_state.increase: // normal case
                                    multiplier += 1;
                                    break;
                                case (int)streak_state.reset: // shielded by a wrong color
                                    ResetMultiplier();
                                    break;
                            }
                            bullets.Remove(b);
                            i--;
                            break;
                        }
                    }

                }
            }

        }

        // handles enemies reaching the left boundary
        private void EnemyBoundsHandler()
        {
            // An enemy reaching x <= 0 ends the game.
            for (int i = 0; i < enemies.Count; i++)
            {

                Enemy s = enemies[i];

                // enemy on left boundary
                if (s.posn.X <= 0)
                {
                    enemies.Remove(s);
                    gameState = (int)state.end;
                }

            }
        }

        // remove destroyed enemies and award points
        private void RemoveDeadEnemies()
        {
            int i = 0; // cannot use foreach because we remove more than one item per pass
            for (int k = 0; i < enemies.Count; k++)
            {

                // Reads with index i, not k, because removals shift later enemies down; i only
                // advances past survivors, and the pass ends when i has passed the last one.
                Enemy s = enemies[i];

                if (s.health <= 0)
                {
                    main.explosion_sound.Play();
                    enemies.Remove(s);
                    enemiesKilled++;
                    // Bonus scales with how far right the kill was and with lane count: at
                    // multiplier 3, x = half the screen and 5 lanes, the award is 2 * 100 = 200.
                    // At multiplier 1 a kill scores nothing.
                    score += ((multiplier - 1) * (int)(s.posn.X / screenW * (40 * LANE_COUNT))); // award bonus points for multiplier kills

                    if (highscore < score)
                    {
                        highscore = score;
                    }
                    explosions.Add(new Explosion(s.posn, 0, false, 0));
                    // Powerup sound plays at multipliers 10, 20 ... 70.
                    if (multiplier % 10 == 0 && multiplier <= MAX_MULTIPLIER_FOR_POWERUP_SOUND)
                    {
                        main.powerup_sound.Play();
                    }
                }
                else
                {
                    i++;
                }

            }
        }

        // adjust background positions on screen
        private void MoveBackground()
        {

            backgroundPosn -= new Vector2(backgroundSpeed * backgroundMoveDistance, 0);

            // Wraps by one texture width so a tiled background scrolls without a gap.
            if (backgroundPosn.X <= -main.background2D.Width)
            {
                backgroundPosn.X += main.background2D.Width;
            }
        }

        private void CheckSquadHealth()
        {
            foreach (Player p in squad.formation)
            {
                if (p.health <= 0)
                {
                    gameState = (int)state.end;
                }
            }
        }

        public override void Update(GameTime gameTime)
        {
            storedGameTime = gameTime.TotalGameTime.TotalMilliseconds;

            // start game after timeout
            if (storedGameTime > 5000 && gameState == (int)state.splash)
            {
                gameState = (int)state.menu;
            }

            // logic for different game states
            switch (gameState)
            {
                case (int)state.splash:
                    MoveBackground();
                    break;
                case (int)state.menu:
                    MoveBackground();
                    break;
                case (int)state.play:

                    RunSquadCollision(enemies);
                    RunBulletCollision(squad_bullets, enemies);
                    
                    // KillEnemies may replace the list, so the result must be stored back before
                    // it is used below.
                    enemies=enemy_director.KillEnemies(score, multiplier, enemies);
                    for (int i = 0; i < radialExplosions.Count; i++) {
                        radialExplosions[i].incrementImage();
                        if (radialExplosions[i].getDestroy()) { radialExplosions.Remove(radialExplosions[i]); }
                    }
                    for (int i = 0; i < explosions.Count; i++) {
                        explosions[i].incrementImage();
                        if (explosions[i].getDestroy()) { explosions.Remove(explosions[i]); }
                    }
                    MovePlayerBullets();
                    MoveBackground();
                    MoveEnemies();
                    EnemyBoundsHandler();
                    squad.Lerp(storedGameTime);

                    runDelay += gameTime.ElapsedGameTime.TotalMilliseconds;
                    // Spawning, health checks and renderer updates run only once at least 10 ms
                    // have built up. enemyTimer adds just the frame that crosses that threshold,
                    // not all elapsed time.
                    if (runDelay >= 10) // we're not running this every update because we aren't ready to send messages back to renderer due to overall speed
                    {
                        runDelay = 0;
                        CheckSquadHealth();
                        RemoveDeadEnemies();

                        enemyTimer += gameTime.ElapsedGameTime.TotalMilliseconds;

                        enemySpeed = enemy_director.CalcEnemySpeed(multiplier);

                        // spawn new enemies
                        if (enemyTimer > spawnInterval)
                        {
                            enemies = enemy_director.SpawnEnemies(enemies, enemiesPerSpawn);
                            // The new interval is taken from the old base before the base itself
                            // is updated.
                            spawnInterval = enemy_director.CalcSpawnInterval(baseSpawnInterval, enemiesKilled);
                            baseSpawnInterval = enemy_director.CalcBaseSpawnInterval(baseSpawnInterval, enemiesKilled);
                            enemiesPerSpawn = enemy_director.CalcEnemiesPerSpawn(enemiesKilled);
                            Console.WriteLine("enemyTimer: " + enemyTimer);
                            enemyTimer = 0;
                            Console.WriteLine("SPAWNING !!! BECAUSE SPAWN INTERVAL IS " + spawnInterval);
                        }

                        // update various objects that save state changes by messaging
                        msg_manager.UpdatePlayerBullets(squad_bullets);
                        msg_manager.UpdateSquad(squad);
                        msg_manager.UpdateEnemies(enemies);
                        msg_manager.UpdateWidgets(widgetPosns);
                       
                    }


                    break;
                case (int)state.end:
                    // While the game is over the enemy list is cleared every update, and the
                    // renderer is sent the empty list.
                    enemies = new List<Enemy>();
                    msg_manager.UpdateEnemies(enemies);
                    break;
                default:
                    break;
            }

            base.Update(gameTime);

        }

    }
}

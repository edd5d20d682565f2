/*
 * Runs a complete flight game on XNA as one class, driven by the integer GameState (0 intro, 1
 * loading, 2 menu, 3 flight, 4 credits, 5 transition), which both Update and Draw dispatch on.
 * LoadContent loads only the intro and loading-screen assets and starts a thread running LoadMain.
 * LoadMain builds the terrain, water, trees, render targets, models, sounds and particle systems,
 * then sets LoadingDone; the loading state waits for that flag before it accepts Start. In flight,
 * UpdateGame calls ProcessInput to turn input into rotation and throttle, then MoveForward to
 * integrate thrust, gravity and lift against the heightmap, and then updates achievements,
 * bullets, missiles, drones and collisions. Draw first renders refraction, reflection and cloud
 * textures into render targets, then the scene, then the HUD. Lists of structs are updated by
 * copying an element out, changing it by ref and writing it back.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using Particle3DSample;
using WelleLix;
using Microsoft.Xna.Framework.Media;
#endregion

namespace GT2FlightSim
{
    /// <summary>
    /// Holds every piece of game state as a field, so the update methods and the draw methods for
    /// one state read and write the same values; no other object owns them.
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// This is a struct to hold information relating to a vertex that uses a billboard
        /// effect in the GPU.
        /// </summary>
        private struct VertexPointSprite
        {
            /// <summary>
            /// The initial position of the vertex.
            /// </summary>
            Vector3 position;

            /// <summary>
            /// The size of the point (how large it will be rendered).
            /// </summary>
            float pointSize;

            /// <summary>
            /// The default constructor
            /// </summary>
            /// <param name="position">The initial position of the vertex.</param>
            /// <param name="pointSize">The size of the point (how large it will be rendered).</param>
            public VertexPointSprite(Vector3 position, float pointSize)
            {
                this.position = position;
                this.pointSize = pointSize;
            }

            /// <summary>
            /// The VertexElement array lets the XNA Framework know about the data this 
            /// vertex structure holds: the position and the point size.
            /// </summary>
            public static readonly VertexElement[] VertexElements = new VertexElement[]
            {
                new VertexElement(0, 0, VertexElementFormat.Vector3,
                    VertexElementMethod.Default, VertexElementUsage.Position, 0),
                new VertexElement(0, sizeof(float) * 3, VertexElementFormat.Single, 
                    VertexElementMethod.Default, VertexElementUsage.PointSize, 0)
            };

            /// <summary>
            /// This value must be equal to the total size of the content of the vertex 
            /// structure (in this case, 3 floats -- one for the X position, one for the Y
            /// position, and one for the Z position, and one for the point size.)
            /// </summary>
            public static int SizeInBytes = (3 + 1) * sizeof(float);
        }

        /// <summary>
        /// A terrain vertex: position, normal, texture coordinate and the blend weights of the
        /// four terrain textures.
        /// </summary>
        private struct VertexMultitextured
        {
            public Vector3 Position;
            public Vector3 Normal;
            /// <summary>
            /// Only X and Y are filled, by SetUpTerrainVertices, with the grid position divided by
            /// 30, so the ground textures repeat every 30 cells.
            /// </summary>
            public Vector4 TextureCoordinate;
            /// <summary>
            /// Filled by SetUpTerrainVertices with four height-based weights that peak at heights
            /// 0, 12, 20 and 30 and are normalised to sum to 1.
            /// </summary>
            public Vector4 TexWeights;

            /// <summary>
            /// The VertexElement array lets the XNA Framework know about the data this vertex
            /// structure holds: position, normal, texture coordinate 0, and the texture weights
            /// as texture coordinate 1.
            /// </summary>
            public static readonly VertexElement[] VertexElements = new VertexElement[]
            {
                new VertexElement(0, 0, VertexElementFormat.Vector3,
                    VertexElementMethod.Default, VertexElementUsage.Position, 0),
                new VertexElement(0, sizeof(float) * 3, VertexElementFormat.Vector3,
                    VertexElementMethod.Default, VertexElementUsage.Normal, 0),
                new VertexElement(0, sizeof(float) * 6, VertexElementFormat.Vector4,
                    VertexElementMethod.Default, VertexElementUsage.TextureCoordinate, 0),
                new VertexElement(0, sizeof(float) * 10, VertexElementFormat.Vector4,
                    VertexElementMethod.Default, VertexElementUsage.TextureCoordinate, 1)
            };

            /// <summary>
            /// The total size of the vertex: 3 + 3 + 4 + 4 floats.
            /// </summary>
            public static int SizeInBytes = (3 + 3 + 4 + 4) * sizeof(float);
        }
        #region Fields
        /// <summary>
        /// Height of the flat water quad. UpdateCamera mirrors the reflection camera about it, and
        /// the refraction and reflection clip planes are placed 1.5 above and 0.5 below it.
        /// </summary>
        private const float waterHeight = 5.0f;

        GraphicsDeviceManager graphics;
        GraphicsDevice device;

        /// <summary>
        /// Set from the heightmap's pixel width and height in LoadHeightData; the terrain, the
        /// water quad, the tree grid and every clamp on heightData depend on these two values.
        /// </summary>
        int terrainWidth;
        int terrainLength;
        /// <summary>
        /// Heights indexed [x, y], where grid row y lies at world Z = -y; LoadHeightData rescales
        /// them to the range 0 to 30.
        /// </summary>
        float[,] heightData;

        VertexBuffer terrainVertexBuffer;
        IndexBuffer terrainIndexBuffer;
        VertexDeclaration terrainVertexDeclaration;

        VertexBuffer waterVertexBuffer;
        VertexDeclaration waterVertexDeclaration;

        VertexBuffer treeVertexBuffer;
        VertexDeclaration treeVertexDeclaration;

        /// <summary>
        /// Shared effect whose technique is switched per draw call (MultiTextured, Water,
        /// PerlinNoise, PointSprites). Any draw must set every parameter it relies on, because the
        /// previous draw may have changed them.
        /// </summary>
        Effect effect;
        Effect standardEffect;
        Effect bbEffect;
        SpriteBatch spriteBatch;
        MouseState originalMouseState;

        Texture2D grassTexture;
        Texture2D sandTexture;
        Texture2D rockTexture;
        Texture2D snowTexture;
        Texture2D cloudMap;
        Texture2D waterBumpMap;
        Texture2D treeTexture;
        Texture2D treeMap;

        Model xwingModel;
        Model Ship2;
        Model skyDome;

        /// <summary>
        /// Full back-buffer targets. Each frame their contents are copied into the matching
        /// Texture2D fields by GetTexture, after the target has been unbound.
        /// </summary>
        RenderTarget2D refractionRenderTarget;
        Texture2D refractionMap;
        RenderTarget2D reflectionRenderTarget;
        Texture2D reflectionMap;
        RenderTarget2D cloudsRenderTarget;
        /// <summary>
        /// 32 by 32 random texture from CreateStaticMap; it is the input of the PerlinNoise pass
        /// that rewrites cloudMap every frame.
        /// </summary>
        Texture2D cloudStaticMap;

        /// <summary>
        /// Four corners spanning -1 to 1, drawn as a two-triangle strip by GeneratePerlinNoise.
        /// </summary>
        VertexPositionTexture[] fullScreenVertices;
        VertexDeclaration fullScreenVertexDeclaration;

        Matrix viewMatrix;
        Matrix projectionMatrix;
        /// <summary>
        /// View from the plane's position mirrored below the water, built by UpdateCamera and used
        /// to draw the reflection map and to sample it in DrawWater.
        /// </summary>
        Matrix reflectionViewMatrix;

        /// <summary>
        /// Unit nose direction, recomputed in MoveForward from xwingRotation. It aims the lock-on
        /// ray and new missiles, limits pitch while rolling, and sets how far KillPlane pushes the
        /// wreck back.
        /// </summary>
        Vector3 Direction;
        /// <summary>
        /// Displacement applied to the plane in the last MoveForward call; its Y part is the sink
        /// rate tested by the crash rule.
        /// </summary>
        Vector3 addVector;
        Vector3 Lift;
        Vector3 Gravity;
        SpriteFont spriteFont;
        /// <summary>
        /// Ground height under the plane plus 0.15, refreshed each MoveForward; the plane is never
        /// left below it.
        /// </summary>
        float currentHeight;
        Texture2D bulletTexture;
        VertexDeclaration pointSpriteVertexDeclaration;

        GamerServicesComponent GamerServices;

        /// <summary>
        /// The player's world position. This start value is replaced by ResetPlane, which LoadMain
        /// calls before flight begins.
        /// </summary>
        private Vector3 xwingPosition = new Vector3(130.0f, 30.0f, -50.0f);
        /// <summary>
        /// Scratch position that UpdateSmoke uses to emit particles.
        /// </summary>
        private Vector3 tempPos = new Vector3(130.0f, 27f, -70f);
       
        private Quaternion xwingRotation = Quaternion.Identity;
        /// <summary>
        /// Chase-camera orientation; UpdateCamera moves it 10% of the way toward xwingRotation each
        /// update, so the view lags behind sharp turns.
        /// </summary>
        private Quaternion cameraRotation = Quaternion.Identity;
        private Vector3 windDirection = new Vector3(0, 0, 1);      
        /// <summary>
        /// Velocity from gravity and lift, kept apart from thrust and added to the displacement in
        /// MoveForward; it is zeroed on ground contact and on reset.
        /// </summary>
        private Vector3 GravVelo = Vector3.Zero;
        private Vector3 Velocity = Vector3.Zero;
        private Vector3 cameraPosition = new Vector3(130.0f, 30.0f, -50.0f);
        private float leftrightRot = MathHelper.PiOver2;
        private float updownRot = -MathHelper.PiOver2 / 10.0f;
        /// <summary>
        /// Brake flag set from input each frame; while set, MoveForward uses a fixed 0.98 drag
        /// factor, and the HUD shows BRAKE.
        /// </summary>
        bool Break = false;
        /// <summary>
        /// Multiplies the turn rate in ProcessInput and the unused-time value in UpdateGame; stays
        /// at 1 in the code shown.
        /// </summary>
        private float gameSpeed = 1f;
        /// <summary>
        /// Becomes true on the first target hit and starts the targetTime countdown shown on the
        /// HUD.
        /// </summary>
        bool targetTimeGo = false;
        bool underAlt = false;
        bool AllTargetKilled = false;
        bool MaxSpeedAcheved = false;
        /// <summary>
        /// Refreshed from targetList.Count by UpdateAchievements until every target is down; the
        /// HUD shows 10 minus this.
        /// </summary>
        int TargetsRemain = 0;
        /// <summary>
        /// Counts down from 25 as rings are flown; the HUD shows 25 minus this.
        /// </summary>
        int RingsRemain = 0;
        bool AllRingsFlown = false;
        /// <summary>
        /// Ten times the height above ground, in HUD feet; it drives the altimeter, the low-flight
        /// and altitude achievements, and the thrust cut above 1800.
        /// </summary>
        float altitude = 0.0f;
        /// <summary>
        /// 1000 times thrust, in HUD miles per hour; for example, thrust 0.3 shows 300.
        /// </summary>
        float AirSpeed = 0.0f;
        /// <summary>
        /// Throttle percent for the HUD and the engine volume: PrecentFactor × 10000 × MaxAccell.
        /// For the jet at full throttle that is 5 × 10000 × 0.002 = 100.
        /// </summary>
        float ThrustAmount = 0.0f;
        /// <summary>
        /// Constant that no code shown reads.
        /// </summary>
        private const int maxTargets = 50;
        List<Bullet> bulletList = new List<Bullet>();
        /// <summary>
        /// TotalGameTime in milliseconds of the last bullet fired; a new bullet needs more than 100
        /// ms since it.
        /// </summary>
        double lastBulletTime = 0;
        //New Line drawing stuff
        Matrix Line1World;
        Matrix FlatWorld;
        Texture2D AltMeter;
        Texture2D AltBar;
        Texture2D SpeedMeter;
        Texture2D SpeedBar;
        Texture2D BreakImage;
        Texture2D TimeLeftBox;
        Texture2D AchievementBox;
        Texture2D GlassPanel;
        Texture2D SignInTexture;

        SoundEffect GunShoot;
        SoundEffect Explode;
        SoundEffect Explode2;
        SoundEffect RollingSound;
        SoundEffect Engine;
        
        Texture2D LoadingImage;
        Texture2D LoadEnemyTexture;
        Texture2D GCBox;
        Texture2D GCBoxMask;
        Texture2D GCBoxGlass;
        Texture2D selectionIcon;
        Texture2D QuitScreen2;
        Texture2D QuitScreen;
        Texture2D MenuBackground;
        Texture2D PauseBackground;
        Texture2D PauseBackground2;
        Texture2D PressStart;
        Texture2D LoadingBackGround;
        Texture2D CloudBackground;
        Texture2D CreditScreen;
        Texture2D TransitionTexture;

        //Ship INFO
        Texture2D PropInfo;
        Texture2D A10Info;
        Texture2D JetInfo;
        Texture2D SelectedPlaneInfo;

        Texture2D LoadingMissile;
        Texture2D LoadingShot;
        SoundEffect LowFuel;
        SoundEffect LockOn;
        SoundEffect Menu;
        SoundEffect MenuSelect;

        /// <summary>
        /// Chalk-style font used only for the main menu entries.
        /// </summary>
        SpriteFont ChalkFont;
        SoundEffect IntroSound;

        Model MissileModel;

        Model Ship0;
        Model Ship1;
        Song JetSound;
        Song EngineSound;
        Song PropSound;
        SoundEffect RingSound;
        SoundEffect TargetSound;
        SoundEffect BackgroundNoise;
        Song MainTheme;


        /// <summary>
        /// Throttle setting, raised or lowered by 0.000015 per held frame and kept within one step
        /// of the range from 0 to MaxThrustValue; accell chases it.
        /// </summary>
        float MaxAccell = 0;
        /// <summary>
        /// Ray from the plane along Direction, rebuilt for each drone in CheckDrones to test
        /// lock-on.
        /// </summary>
        Ray LockOnRay;
        SoundEffect MissileSound;
        int shipTopSpeed = 0;
        /// <summary>
        /// currentState and lastState are shifted once per Update, so CheckInput sees a press only
        /// on the frame it starts.
        /// </summary>
        GamePadState currentState;
        GamePadState lastState;
        /// <summary>
        /// Keyboard state from the previous ProcessInput call, used to toggle the achievement panel
        /// once per H press.
        /// </summary>
        KeyboardState lastKeys;
        /// <summary>
        /// Pad chosen on the loading screen by the first Start press; every later pad read and
        /// vibration call uses it.
        /// </summary>
        private PlayerIndex firstPlayerIndex;
        /// <summary>
        /// Rings and targets are only bounding spheres; collision tests use them, and the draw
        /// methods use only their centres.
        /// </summary>
        List<BoundingSphere> RingList = new List<BoundingSphere>();
        List<BoundingSphere> targetList = new List<BoundingSphere>();
        List<Drone> DroneList = new List<Drone>();
        List<Missile> MissileList = new List<Missile>();
        /// <summary>
        /// UpdateDrones adds one drone per update while fewer than this are alive.
        /// </summary>
        int MaxDrones = 10;
        int DronesKilled = 0;
        bool DroneAchevement = false;
        /// <summary>
        /// Light direction for DrawModel3's Colored technique.
        /// </summary>
        Vector3 lightDirection = new Vector3(3, -2, 5);
        /// <summary>
        /// True while the plane is within 0.1 of the ground. It switches the left stick from
        /// rolling to steering, limits pitch, lifts the chase camera and permits the landing
        /// achievement.
        /// </summary>
        bool Rolling = false;
        /// <summary>
        /// Highest altitude reached since the last reset; it feeds the altitude and landing
        /// achievements and the HUD.
        /// </summary>
        float MaxAlt = 0.0f;
        bool LandAchevement = false;
        bool LandUpsideDownAchevement = false;
        bool MaxAltAchevement = false;
        bool DronesOn = true;
        /// <summary>
        /// Updates left on the target timer after the first hit; when it reaches 0 the targets are
        /// restored and it reloads from targetTimeValue.
        /// </summary>
        int targetTime = 3600;
        int targetTimeValue = 3600;
        /// <summary>
        /// Consecutive updates spent low and fast; reset to 0 as soon as either condition fails.
        /// </summary>
        int underAltCount = 0;
        float GunShotVolume = 0.5f;
        float ExplodeVolume = 1f;
        


        MovieInstance IntroMovie;
        MovieInstance AchevementMovie;
        SoundEffect AchevementSound;
        float EngineVolume = 1f;
        float RollingVolume = 1f;
        Texture2D LoadMiniImage;
        int shotTimer;
        int missileTimer;
        int MissilesRemaining = 0;

        int TopSpeed = 0;
        bool LowGas = false;
        /// <summary>
        /// Three frames per ship of exhaust or propeller model, cycled by ThrustIndex in DrawModel.
        /// </summary>
        Model[] Thrust = new Model[3];
        Model[] A10Thrust = new Model[3];
        Model[] Propeller = new Model[3];
        Texture2D Bomb;
        Texture2D F22;

        float RingTargetVolume = 1f;
        float MenuVolume = 0.75f;
        bool OutOfMap = false;
        /// <summary>
        /// Update and Draw switch on this. ActivateTransition sets it to 5 and keeps the target
        /// state in TransitionNextState.
        /// </summary>
        int GameState = 0; //INTRO, LOADING, MENU, GAME, CREDITS, TRANSITION
        /// <summary>
        /// TempCamPos eases toward DesiredCamPos by 5% per update; both are offsets in the plane's
        /// frame before the camera rotation is applied.
        /// </summary>
        Vector3 TempCamPos = Vector3.Zero;
        Vector3 DesiredCamPos = Vector3.Zero;
        MovieInstance ExplosionMovie;
        SoundEffect ExplosionSound;
        SoundEffect UberExplosionSound;



        /// <summary>
        /// Per-ship flight values set by SelectShip: turn rate multiplier, throttle cap, and the
        /// drag and boost values that MoveForward and ProcessInput apply.
        /// </summary>
        float turnSpeedMultiplier = 1.0f;
        float MaxThrustValue = 0.002f;
        float DragFactor = 0.98f;
        float TurnDragFactor = 1f;
        bool EngineSoundPlaying = false;
        /// <summary>
        /// Forward speed in world units per update before the 0.8 scale in MoveForward; never
        /// negative after MoveForward.
        /// </summary>
        float thrust = 0.0f;
        /// <summary>
        /// Acceleration added to thrust each update; it moves toward MaxAccell by 0.000005 per
        /// update, so it trails throttle changes.
        /// </summary>
        float accell = 0.00001f;
        float BoostVal = 1f;
        /// <summary>
        /// Fuel; MoveForward burns 4 × thrust per update and stops adding thrust at 0, and each
        /// ring adds GasRingAmount.
        /// </summary>
        float GasRemaining = 0.0f;
        float GasRingAmount = 2000.0f;
        /// <summary>
        /// Pitch input of the last ProcessInput call; MoveForward turns it into TurnDragFactor so
        /// pitching bleeds speed.
        /// </summary>
        float updown;
        /// <summary>
        /// Updates left before the wreck respawns; KillPlane counts it down from killCountValue.
        /// </summary>
        int killCount = 180;
        int killCountValue = 180;
        /// <summary>
        /// GameDone divided by 170, the sum of all achievement points, so it reaches 1.0 when all
        /// seven are earned; the HUD meter width follows it.
        /// </summary>
        float GameCompleted = 0.0f;
        float GameDone = 0.0f;
        bool PlaneDead = false;
        float JetSoundVol = 0.5f;
        int jetSoundCount = 0;
        int lockOnCount = 0;
        int lowGasCount = 0;
        bool LockedOn = false;
        /// <summary>
        /// Eased width of the completion bar; its X moves 5% per frame toward the mask width ×
        /// GameCompleted.
        /// </summary>
        Vector2 MeterBarLength = Vector2.Zero;
        Vector2 GCBoxPos = new Vector2(590f, -400);
        Vector2 AchevementBoxPos = new Vector2(900, 500);
        bool showAchievementBox = true;
        /// <summary>
        /// Text colour per achievement line: green until earned, red after. Index 0 low flight, 1
        /// targets, 2 rings, 3 top speed, 4 drones, 5 landing, 6 altitude.
        /// </summary>
        Color[] AchevementColor = new Color[7];
        /// <summary>
        /// Cycles 0, 1, 2 on each DrawModel call to pick the thrust or propeller frame.
        /// </summary>
        int ThrustIndex = 0;
        Random ThrustRandom = new Random();
        /// <summary>
        /// 0 selects the jet, 1 the propeller plane and 2 the A10 model; SelectShip, ResetPlane,
        /// boosting, the ring reward and trial-mode locking all test it.
        /// </summary>
        int shipSelection = 1;
        /// <summary>
        /// Scales MaxAccell so that full throttle shows 100 percent for each ship; SelectShip sets
        /// it.
        /// </summary>
        float PrecentFactor = 0f;
        bool IntroStarted = false;


        bool player1Found = false;
        

        /// <summary>
        /// Ship in the loading-screen mini game: heading angle, speed along the heading and screen
        /// position, all changed by UpdateLoading.
        /// </summary>
        Vector2 LoadShipVelocity = new Vector2(0.2f, 0.4f);
        Vector2 LoadShipPosition = new Vector2(400f, 400f);
        Vector2 LoadScreenPosition = new Vector2(0f, 0f);
        List<LoadEnemy> LoadEnemyList = new List<LoadEnemy>();
        float LoadShipAngle = -0.1f;
        /// <summary>
        /// Negative values move the ship forward, because UpdateLoading adds velocity × speedLoad
        /// and shots move against their velocity.
        /// </summary>
        float speedLoad = -0.2f;

        List<Shots> ShotList = new List<Shots>();
        int menuSelection = 0;
        bool MenuThemePlaying = false;
        Vector2 CloudBackgroundPos = Vector2.Zero;
        /// <summary>
        /// Transition state: where it came from, where it goes, whether it is finished, and whether
        /// the old screen (FirstHalf) or the new one is drawn underneath.
        /// </summary>
        int TransitionNextState = 0;
        int TransitionLastState = 0;
        bool TransitionDone = true;
        bool FirstHalf = true;
        float TransZoom = 0f;
        float ZoomAmount = 0f;
        /// <summary>
        /// Offset of the bomb from the F22 sprite until the F22 passes X 220, after which the bomb
        /// moves on its own and shrinks.
        /// </summary>
        Vector2 BombOffset = new Vector2(0f, 200f);
        float BombScale = 1f;
        float BombSpeed = 7f;
        float F22Speed = 20f;
        Vector2 TransitionPos = Vector2.Zero;
        /// <summary>
        /// Live explosions; UpdateExplosions spawns particle projectiles from each one every update
        /// and removes it once its lifeTime goes below 0.
        /// </summary>
        public List<Explosion> Explosions = new List<Explosion>(10);

        /// <summary>
        /// A gun round: world position, the plane's rotation when fired, and updates left (starts
        /// at 150).
        /// </summary>
        struct Bullet
        {
            public Vector3 position;
            public Quaternion rotation;
            public int Time;
        }
        /// <summary>
        /// Loading-screen projectile; Type 1 is a gun shot and Type 2 a missile, which differ in
        /// speed, damage and sprite.
        /// </summary>
        struct Shots
        {
            public Vector2 Velocity;
            public float Rotation;
            public Vector2 Position;
            public int lifeTime;
            public int Type;
        }
        /// <summary>
        /// Loading-screen enemy; Bounds holds its position as a 63 by 48 rectangle.
        /// </summary>
        struct LoadEnemy
        {
            public Vector2 Velocity;
            public float Rotation;
            public Rectangle Bounds;
            public int Health;
            public bool Dead;
            public int speed;
        }
        struct Particle
        {
            public Vector3 Position;
            public Vector3 Velocity;
            public Particle(Vector3 position, Vector3 velocity)
            {
                Position = position;
                Velocity = velocity;
            }
        }
        /// <summary>
        /// Result of CheckCollision.
        /// </summary>
        enum CollisionType
        {
            None,
            Building,
            Boundary,
            Target
        }
        /// <summary>
        /// An enemy drone steered toward DesiredPos. When dead it keeps moving and sinking until
        /// its Health runs out again or it hits the ground; Remove marks it for deletion in
        /// UpdateDrones.
        /// </summary>
        struct Drone
        {
            public bool dead;
            public Vector3 Direction;
            public int Health;
            public BoundingSphere Bounds;
            public BoundingSphere LockOnBounds;
            public Vector3 DesiredPos;
            public bool Remove;
            public Vector3 DesiredDir;
            public float Rotation;
            public bool ExplosionAdded;
            public float speed;
            /// <summary>
            /// IsLockedOn holds only for the current update; WasLockedOn stays true once set and
            /// keeps missiles homing on the drone.
            /// </summary>
            public bool IsLockedOn;
            public bool WasLockedOn;
        }
        /// <summary>
        /// Player missile; LockPos is the index in DroneList it homes on, or -1 for straight
        /// flight.
        /// </summary>
        struct Missile
        {
            public Vector3 Direction;
            public Vector3 DesiredDirection;
            public BoundingSphere Bounds;
            public float speed;
            public bool Dead;
            public int LifeTime;
            public int LockPos;
        }
        enum ParticleState
        {
            Explosions,
            SmokePlume,
            RingOfFire
        }
        private List<Particle> images = new List<Particle>();

        List<Projectile> projectiles = new List<Projectile>();

        /// <summary>
        /// Decreased by elapsed time in UpdateExplosions.
        /// </summary>
        public TimeSpan timeToNextProjectile = TimeSpan.Zero;
        /// <summary>
        /// Written by the loader thread when LoadMain finishes, and read by UpdateLoading and
        /// DrawLoading, which wait for it before offering Start.
        /// </summary>
        bool LoadingDone = false;
        bool ShowQuitScreen = false;
        /// <summary>
        /// Starts true, so flight begins on the pause screen where ship and controls are chosen.
        /// </summary>
        bool pause = true;
        /// <summary>
        /// Selects one of two control mappings; Y on the pause screen toggles it, and ProcessInput
        /// branches on it for yaw, brake, fire, missiles and boost.
        /// </summary>
        bool DefaultControl = true;

        Vector2 QuitScreenPos = Vector2.Zero;
        Vector2 QuitScreenPosDesiredPos = Vector2.Zero;
        bool ExplosionMoviePlayed = false;
        bool ShowSignIn = false;


        /// <summary>
        /// Adds the gamer-services component so that the Guide and Gamer calls used by the menu and
        /// pause screens work.
        /// </summary>
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            GamerServices = new GamerServicesComponent(this);
            this.Components.Add(GamerServices);
        }
        /// <summary>
        /// The 1280 by 800 back buffer matches the screen size hard-coded in the loading and menu
        /// screens and the transition.
        /// </summary>
        protected override void Initialize()
        {
            graphics.IsFullScreen = false;
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 800;
            graphics.ApplyChanges();
            
            
            Window.Title = "Go CALVOVIK!";

            base.Initialize();
        }
        #endregion

        #region XNA Methods

        /// <summary>
        /// Loads only what the intro and loading screens draw, then hands the rest to LoadMain on a
        /// separate thread.
        /// </summary>
        protected override void LoadContent()
        {
            device = GraphicsDevice;
            spriteBatch = new SpriteBatch(device);

            LoadingBackGround = Content.Load<Texture2D>("LoadingScreen");
            LoadMiniImage = Content.Load<Texture2D>("LeftStickWobble");
            PressStart = Content.Load<Texture2D>("PressStart");
            LoadingImage = Content.Load<Texture2D>("LoadingImage");
            LoadingShot = Content.Load<Texture2D>("LoadingShot");
            LoadEnemyTexture = Content.Load<Texture2D>("LoadEnemyTexture");
            LoadingMissile = Content.Load<Texture2D>("MissileImage");

            Texture2D IntroTexture = Content.Load<Texture2D>("ZXBlogo");
            IntroSound = Content.Load<SoundEffect>("LogoFX");
            // Played once by UpdateIntro; the intro ends when it reports done.
            IntroMovie = new MovieInstance(11, 9, IntroTexture, true);
            MainTheme = Content.Load<Song>("TrainingTechno7 (180 bpm)");
            LoadingDone = false;
            // LoadMain runs alongside Update and Draw. The intro and loading screens use only the
            // assets loaded above, and everything the menu and transition need is touched only
            // after LoadingDone is set.
            System.Threading.ThreadStart starter = delegate { LoadMain(); };
            System.Threading.Thread thread = new System.Threading.Thread(starter);
            thread.Start();
        }
        #endregion
        /// <summary>
        /// Loads everything used after the loading screen; the order matters. The device must exist
        /// for the projection and render targets, LoadFx must come before ResetPlane because
        /// SelectShip picks engine songs, and LoadTextures must come first because it loads the
        /// ship models. LoadingDone is set last, so the loading screen offers Start only when all
        /// is ready.
        /// </summary>
        void LoadMain()
        {
            spriteFont = Content.Load<SpriteFont>("DS-Digital");
            ChalkFont = Content.Load<SpriteFont>("EraserDust");

            effect = Content.Load<Effect>("Series4Effects");
            bbEffect = Content.Load<Effect>("bbEffect");

            // Replaced by SetUpCamera below and again by UpdateCamera on every flight update.
            projectionMatrix = Matrix.CreatePerspectiveFieldOfView(
                MathHelper.PiOver4, device.Viewport.AspectRatio, 0.3f, 1000.0f);

            Mouse.SetPosition(device.Viewport.Width / 2, device.Viewport.Height / 2);
            originalMouseState = Mouse.GetState();


            skyDome = Content.Load<Model>("dome");
            // The sky dome gets its own clone of the effect, so setting its SkyDome technique and
            // parameters does not disturb the shared effect.
            skyDome.Meshes[0].MeshParts[0].Effect = effect.Clone(device);

            PresentationParameters pp = device.PresentationParameters;
            // Each target matches the back buffer size with one mip level; DrawRefractionMap,
            // DrawReflectionMap and GeneratePerlinNoise render into them every frame.
            refractionRenderTarget = new RenderTarget2D(device, pp.BackBufferWidth, pp.BackBufferHeight, 1, device.DisplayMode.Format);
            reflectionRenderTarget = new RenderTarget2D(device, pp.BackBufferWidth, pp.BackBufferHeight, 1, device.DisplayMode.Format);
            cloudsRenderTarget = new RenderTarget2D(device, pp.BackBufferWidth, pp.BackBufferHeight, 1, device.DisplayMode.Format);

            SetUpCamera();
            LoadVertices();
            LoadTextures();
            pointSpriteVertexDeclaration = new VertexDeclaration(device, VertexPointSprite.VertexElements);

            // The translation is set before the matrix is scaled, so the position is scaled too:
            // (14120, 1204, -14200) × 0.025 gives (353, 30.1, -355), near the spawn point set in
            // ResetPlane.
            Line1World = Matrix.Identity;
            Line1World.Forward = Vector3.Forward;
            Line1World.Up = Vector3.Up;
            Line1World.Right = Vector3.Right;
            Vector3 position = new Vector3(14120.0f, 1204, -14200.0f);
            Line1World.Translation = position;
            Line1World *= Matrix.CreateScale(0.025f, 0.025f, 0.025f);


            FlatWorld = Matrix.Identity;
            FlatWorld.Forward = Vector3.Forward;
            FlatWorld.Up = Vector3.Up;
            FlatWorld.Right = Vector3.Right;
            position = new Vector3(0, 0.0f, 0);
            FlatWorld.Translation = position;


            
            LoadFx();            
            ResetPlane();
            ResetAchievements();
            InitilizeParticleStuff();

            LoadingDone = true;
          
        }

        Model LoadModel(string assetName)
        {

            Model newModel = Content.Load<Model>(assetName);

            foreach (ModelMesh mesh in newModel.Meshes)
                foreach (ModelMeshPart meshPart in mesh.MeshParts)
                    meshPart.Effect = effect.Clone(device);

            return newModel;
        }
        /// <summary>
        /// EngineSound starts as the jet song; SelectShip swaps it for the propeller song when ship
        /// 1 is chosen.
        /// </summary>
        void LoadFx()
        {
            RingSound = Content.Load<SoundEffect>("RingSound");
            TargetSound = Content.Load<SoundEffect>("TargetSound");
            GunShoot = Content.Load<SoundEffect>("GunShoot");
            Explode = Content.Load<SoundEffect>("Explosion6");
            Explode2 = Content.Load<SoundEffect>("Explo4");
            JetSound = Content.Load<Song>("JetEngine");
            EngineSound = JetSound;
            PropSound = Content.Load<Song>("PropEngine");
            MissileSound = Content.Load<SoundEffect>("UT_FireMissile");
            LockOn = Content.Load<SoundEffect>("LockOn");
            LowFuel = Content.Load<SoundEffect>("LowFuel");
            BackgroundNoise = Content.Load<SoundEffect>("BackgroundNoise");
            Menu = Content.Load<SoundEffect>("Menu");
            MenuSelect = Content.Load<SoundEffect>("MenuSelect");
            AchevementSound = Content.Load<SoundEffect>("Achevement");
            ExplosionSound = Content.Load<SoundEffect>("Explosion6");
            UberExplosionSound = Content.Load<SoundEffect>("UberExplosion");

        }

        Model LoadObjectModel(string assetName)
        {

            Model newModel = Content.Load<Model>(assetName);

            foreach (ModelMesh mesh in newModel.Meshes)
                foreach (ModelMeshPart meshPart in mesh.MeshParts)
                    meshPart.Effect = standardEffect.Clone(device);

            return newModel;
        }
        /// <summary>
        /// LoadHeightData must run first because it sets terrainWidth, terrainLength and
        /// heightData. Normals are computed before GenerateTreePositions because tree placement
        /// rejects slopes by normal.
        /// </summary>
        void LoadVertices()
        {
            //setup terrain
            Texture2D heightMap = Content.Load<Texture2D>("heightmap");
            LoadHeightData(heightMap);
            VertexMultitextured[] terrainVertices = SetUpTerrainVertices();
            int[] terrainIndices = SetUpTerrainIndices();
            terrainVertices = CalculateNormals(terrainVertices, terrainIndices);
            CopyToTerrainBuffers(terrainVertices, terrainIndices);
            terrainVertexDeclaration = new VertexDeclaration(device, VertexMultitextured.VertexElements);

            //setup water verts
            SetUpWaterVertices();
            waterVertexDeclaration = new VertexDeclaration(device, VertexPositionTexture.VertexElements);

            // Local copy of the tree map used only for placement; LoadTextures loads the field of
            // the same name later.
            Texture2D treeMap = Content.Load<Texture2D>("treeMap");
            List<Vector3> treeList = GenerateTreePositions(treeMap, terrainVertices);
            CreateBillboardVerticesFromList(treeList);

            //fullscreen vertices
            fullScreenVertices = SetUpFullscreenVertices();

            fullScreenVertexDeclaration = new VertexDeclaration(device, VertexPositionTexture.VertexElements);
        }
        
        /// <summary>
        /// Starts the menu music here and sets MenuThemePlaying so UpdateMenu does not restart the
        /// song.
        /// </summary>
        void LoadTextures()
        {
            MediaPlayer.Play(MainTheme);
            MenuThemePlaying = true;
            //terrain textures
            grassTexture = Content.Load<Texture2D>("grass");
            sandTexture = Content.Load<Texture2D>("sand");
            rockTexture = Content.Load<Texture2D>("rock");
            snowTexture = Content.Load<Texture2D>("snow");

            //sky texture
            cloudMap = Content.Load<Texture2D>("cloudMap");
            bulletTexture = Content.Load<Texture2D>("bullet");


            //water textures
            waterBumpMap = Content.Load<Texture2D>("waterbump");

            //tree textures
            treeTexture = Content.Load<Texture2D>("tree");
            treeMap = Content.Load<Texture2D>("treeMap");

            // Random seed texture for the cloud noise pass.
            cloudStaticMap = CreateStaticMap(32);
            
            Ship0 = Content.Load<Model>("F22Test");
            Ship2 = Content.Load<Model>("A10");
            Ship1 = Content.Load<Model>("Prop1");


            Thrust[0] = Content.Load<Model>("F22Thrust");
            Thrust[1] = Content.Load<Model>("F22Thrust2");
            Thrust[2] = Content.Load<Model>("F22Thrust3");

            Propeller[0] = Content.Load<Model>("Propeller1");
            Propeller[1] = Content.Load<Model>("Propeller2");
            Propeller[2] = Content.Load<Model>("Propeller3");

            A10Thrust[0] = Content.Load<Model>("A10Thrust1");
            A10Thrust[1] = Content.Load<Model>("A10Thrust2");
            A10Thrust[2] = Content.Load<Model>("A10Thrust3");

            Line = Content.Load<Model>("Line1");
            Flat = Content.Load<Model>("Flat");
            targetModel = Content.Load<Model>("TargetFBX");
            RingModel = Content.Load<Model>("Ring");
            DroneModel = Content.Load<Model>("DroneShip1");
            MissileModel = Content.Load<Model>("MissileModel");

            AchievementBox = Content.Load<Texture2D>("AchievementBox");
            AltMeter = Content.Load<Texture2D>("AltMeter");
            AltBar = Content.Load<Texture2D>("AltBar");
            // The speed meter reuses the altimeter textures; DrawHUD scales them by a different
            // maximum.
            SpeedMeter = Content.Load<Texture2D>("AltMeter");
            SpeedBar = Content.Load<Texture2D>("AltBar");
            BreakImage = Content.Load<Texture2D>("Break");
            GlassPanel = Content.Load<Texture2D>("GlassPanel");
            SignInTexture = Content.Load<Texture2D>("SignIn"); 
            
            GCBox = Content.Load<Texture2D>("GCBox");
            GCBoxMask = Content.Load<Texture2D>("GCBoxMask");
            GCBoxGlass = Content.Load<Texture2D>("GCBoxGlass");

            QuitScreen = Content.Load<Texture2D>("QuitScreen1");
            QuitScreen2 = Content.Load<Texture2D>("QuitScreen2");

            selectionIcon = Content.Load<Texture2D>("selectionIcon");
            MenuBackground = Content.Load<Texture2D>("MenuBackground");
            PauseBackground = Content.Load<Texture2D>("PauseBackground");
            PauseBackground2 = Content.Load<Texture2D>("PauseBackground2");
            CloudBackground = Content.Load<Texture2D>("Cloudloop");
            A10Info = Content.Load<Texture2D>("A10Info");
            PropInfo = Content.Load<Texture2D>("PropInfo");
            JetInfo = Content.Load<Texture2D>("JetInfo");
            
            TransitionTexture = Content.Load<Texture2D>("F22Front");
            Texture2D AchievementTexture = Content.Load<Texture2D>("AchievementComplete");
            AchevementMovie = new MovieInstance(4, 15, AchievementTexture, true);


            CreditScreen = Content.Load<Texture2D>("CreditScreen");
            Texture2D ExplosionTexture = Content.Load<Texture2D>("ExplosionTexture");
            ExplosionMovie = new MovieInstance(10,12,ExplosionTexture, true);
            
            Bomb = Content.Load<Texture2D>("Bomb");
            F22 = Content.Load<Texture2D>("F-22");
            // Default info panel; SelectShip replaces it from ResetPlane.
            SelectedPlaneInfo = PropInfo;
        }

        /// <summary>
        /// Reads the red channel (0 to 255) of each pixel and stretches the values linearly to 0 to
        /// 30. For example, with minimum 10 and maximum 210, a pixel of 110 becomes (100 / 200) ×
        /// 30 = 15. The map needs at least two different red values, or the divisor is zero.
        /// </summary>
        void LoadHeightData(Texture2D heightMap)
        {
            float minimumHeight = float.MaxValue;
            float maximumHeight = float.MinValue;

            terrainWidth = heightMap.Width;
            terrainLength = heightMap.Height;

            Color[] heightMapColors = new Color[terrainWidth * terrainLength];
            heightMap.GetData(heightMapColors);

            heightData = new float[terrainWidth, terrainLength];
            for (int x = 0; x < terrainWidth; x++)
                for (int y = 0; y < terrainLength; y++)
                {
                    // Pixels are stored row by row, so pixel (x, y) is at x + y × width.
                    heightData[x, y] = heightMapColors[x + y * terrainWidth].R;
                    if (heightData[x, y] < minimumHeight)
                        minimumHeight = heightData[x, y];
                    if (heightData[x, y] > maximumHeight)
                        maximumHeight = heightData[x, y];
                }

            for (int x = 0; x < terrainWidth; x++)
                for (int y = 0; y < terrainLength; y++)
                    heightData[x, y] = (heightData[x, y] - minimumHeight) / (maximumHeight - minimumHeight) * 30.0f;
        }
        /// <summary>
        /// Builds one vertex per heightmap sample at (x, height, -y). The four texture weights are
        /// tent functions of height: at height 15, X is 0, Y is 1 - 3/6 = 0.5, Z is 1 - 5/6 ≈ 0.167
        /// and W is 0; dividing by their total 0.667 gives Y 0.75 and Z 0.25. The tents overlap, so
        /// the total is never zero for heights from 0 to 30.
        /// </summary>
        VertexMultitextured[] SetUpTerrainVertices()
        {
            VertexMultitextured[] terrainVertices = new VertexMultitextured[terrainWidth * terrainLength];

            for (int x = 0; x < terrainWidth; x++)
            {
                for (int y = 0; y < terrainLength; y++)
                {
                    terrainVertices[x + y * terrainWidth].Position = new Vector3(x, heightData[x, y], -y);
                    terrainVertices[x + y * terrainWidth].TextureCoordinate.X = (float)x / 30.0f;
                    terrainVertices[x + y * terrainWidth].TextureCoordinate.Y = (float)y / 30.0f;
                    terrainVertices[x + y * terrainWidth].TexWeights.X = MathHelper.Clamp(1.0f - Math.Abs(heightData[x, y] - 0) / 8, 0, 1);
                    terrainVertices[x + y * terrainWidth].TexWeights.Y = MathHelper.Clamp(1.0f - Math.Abs(heightData[x, y] - 12) / 6, 0, 1);
                    terrainVertices[x + y * terrainWidth].TexWeights.Z = MathHelper.Clamp(1.0f - Math.Abs(heightData[x, y] - 20) / 6, 0, 1);
                    terrainVertices[x + y * terrainWidth].TexWeights.W = MathHelper.Clamp(1.0f - Math.Abs(heightData[x, y] - 30) / 6, 0, 1);
                    // Dividing by the total makes the four weights sum to 1 at every vertex.
                    float total = terrainVertices[x + y * terrainWidth].TexWeights.X +
                      terrainVertices[x + y * terrainWidth].TexWeights.Y +
                      terrainVertices[x + y * terrainWidth].TexWeights.Z +
                      terrainVertices[x + y * terrainWidth].TexWeights.W;
                    terrainVertices[x + y * terrainWidth].TexWeights.X /= total;
                    terrainVertices[x + y * terrainWidth].TexWeights.Y /= total;
                    terrainVertices[x + y * terrainWidth].TexWeights.Z /= total;
                    terrainVertices[x + y * terrainWidth].TexWeights.W /= total;
                }
            }

            return terrainVertices;
        }

        /// <summary>
        /// Two triangles per grid cell, six indices each, so a 4 by 3 grid gives 3 × 2 × 6 = 36
        /// indices. Both triangles share the top-left and lower-right corners.
        /// </summary>
        int[] SetUpTerrainIndices()
        {
            int[] indices = new int[(terrainWidth - 1) * (terrainLength - 1) * 6];
            int counter = 0;
            for (int y = 0; y < terrainLength - 1; y++)
            {
                for (int x = 0; x < terrainWidth - 1; x++)
                {
                    int lowerLeft = x + y * terrainWidth;
                    int lowerRight = (x + 1) + y * terrainWidth;
                    int topLeft = x + (y + 1) * terrainWidth;
                    int topRight = (x + 1) + (y + 1) * terrainWidth;
                    indices[counter++] = topLeft;
                    indices[counter++] = lowerRight;
                    indices[counter++] = lowerLeft;
                    indices[counter++] = topLeft;
                    indices[counter++] = topRight;
                    indices[counter++] = lowerRight;
                }
            }

            return indices;
        }

        /// <summary>
        /// Adds each triangle's unnormalised face normal to its three vertices, then normalises. A
        /// cross product's length is twice the triangle's area, so larger faces weigh more in a
        /// shared vertex's normal.
        /// </summary>
        VertexMultitextured[] CalculateNormals(VertexMultitextured[] vertices, int[] indices)
        {
            for (int i = 0; i < vertices.Length; i++)
                vertices[i].Normal = new Vector3(0, 0, 0);

            for (int i = 0; i < indices.Length / 3; i++)
            {
                int index1 = indices[i * 3];
                int index2 = indices[i * 3 + 1];
                int index3 = indices[i * 3 + 2];

                // side1 and side2 run from the first vertex to the third and to the second; their
                // order in the cross product fixes which way the normal points, given the index
                // order from SetUpTerrainIndices.
                Vector3 side1 = vertices[index1].Position - vertices[index3].Position;
                Vector3 side2 = vertices[index1].Position - vertices[index2].Position;
                Vector3 normal = Vector3.Cross(side1, side2);

                vertices[index1].Normal += normal;
                vertices[index2].Normal += normal;
                vertices[index3].Normal += normal;
            }

            for (int i = 0; i < vertices.Length; i++)
                vertices[i].Normal.Normalize();
            return vertices;
        }

        /// <summary>
        /// The index buffer is built with 32-bit ints, matching the int array that
        /// SetUpTerrainIndices returns and the sizeof(int) that DrawTerrain divides by.
        /// </summary>
        void CopyToTerrainBuffers(VertexMultitextured[] vertices, int[] indices)
        {
            terrainVertexBuffer = new VertexBuffer(device, vertices.Length * VertexMultitextured.SizeInBytes, BufferUsage.WriteOnly);
            terrainVertexBuffer.SetData(vertices);

            terrainIndexBuffer = new IndexBuffer(device, typeof(int), indices.Length, BufferUsage.WriteOnly);
            terrainIndexBuffer.SetData(indices);
        }

        /// <summary>
        /// Two triangles at waterHeight covering the terrain rectangle from Z 0 to -terrainLength.
        /// Array slots are filled out of order (0, 2, 1 and 3, 5, 4), and that slot order sets the
        /// winding the draw call sees.
        /// </summary>
        void SetUpWaterVertices()
        {
            VertexPositionTexture[] waterVertices = new VertexPositionTexture[6];

            waterVertices[0] = new VertexPositionTexture(new Vector3(0, waterHeight, 0), new Vector2(0, 1));
            waterVertices[2] = new VertexPositionTexture(new Vector3(terrainWidth, waterHeight, -terrainLength), new Vector2(1, 0));
            waterVertices[1] = new VertexPositionTexture(new Vector3(0, waterHeight, -terrainLength), new Vector2(0, 0));

            waterVertices[3] = new VertexPositionTexture(new Vector3(0, waterHeight, 0), new Vector2(0, 1));
            waterVertices[5] = new VertexPositionTexture(new Vector3(terrainWidth, waterHeight, 0), new Vector2(1, 1));
            waterVertices[4] = new VertexPositionTexture(new Vector3(terrainWidth, waterHeight, -terrainLength), new Vector2(1, 0));

            waterVertexBuffer = new VertexBuffer(device, waterVertices.Length * VertexPositionTexture.SizeInBytes, BufferUsage.WriteOnly);
            waterVertexBuffer.SetData(waterVertices);
        }

        /// <summary>
        /// Six vertices per tree, forming two triangles; all six sit at the tree's base position
        /// and differ only in texture coordinate, which marks each corner for the CylBillboard
        /// technique.
        /// </summary>
        private void CreateBillboardVerticesFromList(List<Vector3> treeList)
        {
            VertexPositionTexture[] billboardVertices = new VertexPositionTexture[treeList.Count * 6];
            int i = 0;

            foreach (Vector3 currentV3 in treeList)
            {
                billboardVertices[i++] = new VertexPositionTexture(currentV3, new Vector2(0, 0));
                billboardVertices[i++] = new VertexPositionTexture(currentV3, new Vector2(1, 0));
                billboardVertices[i++] = new VertexPositionTexture(currentV3, new Vector2(1, 1));
                billboardVertices[i++] = new VertexPositionTexture(currentV3, new Vector2(0, 0));
                billboardVertices[i++] = new VertexPositionTexture(currentV3, new Vector2(1, 1));
                billboardVertices[i++] = new VertexPositionTexture(currentV3, new Vector2(0, 1));
            }

            treeVertexBuffer = new VertexBuffer(device, billboardVertices.Length * VertexPositionTexture.SizeInBytes, BufferUsage.WriteOnly);

            treeVertexBuffer.SetData(billboardVertices);

            treeVertexDeclaration = new VertexDeclaration(device, VertexPositionTexture.VertexElements);
        }

        /// <summary>
        /// A tree is placed only where the height lies strictly between 8 and 14, the slope is
        /// within 15 degrees of level (the normal's dot product with up exceeds cos 15° ≈ 0.966),
        /// and the tree map's red value at the matching pixel is above 150.
        /// </summary>
        List<Vector3> GenerateTreePositions(Texture2D treeMap, VertexMultitextured[] terrainVertices)
        {
            Color[] treeMapColors = new Color[treeMap.Width * treeMap.Height];
            treeMap.GetData(treeMapColors);
            int[,] treeColors = new int[treeMap.Width, treeMap.Height];
            for (int x = 0; x < treeMap.Width; x++)
                for (int y = 0; y < treeMap.Height; y++)
                    treeColors[x, y] = treeMapColors[x + y * treeMap.Width].R;

            List<Vector3> treeList = new List<Vector3>();

            Random random = new Random();
            for (int x = 0; x < terrainWidth; x++)
                for (int y = 0; y < terrainLength; y++)
                {
                    float terrainHeight = heightData[x, y];
                    if (terrainHeight > 8 && terrainHeight < 14)
                    {
                        float angle = Vector3.Dot(terrainVertices[x + y * terrainWidth].Normal,
                                        new Vector3(0, 1, 0));
                        float minAngle =
                            (float)Math.Cos(MathHelper.ToRadians(15));
                        if (angle > minAngle)
                        {
                            float scalex = (float)x / (terrainWidth);
                            float scaley = (float)y / (terrainLength);
                            // Maps a terrain cell to a tree-map pixel by its fraction of the
                            // terrain size; for example, cell x 300 on a 512-wide terrain with a
                            // 128-wide map reads pixel (int)(0.586 × 128) = 75.
                            float noOfTrees = treeColors[(int)(scalex * treeMap.Width), (int)(scaley * treeMap.Height)];
                            float density = 0.0f;
                            if (noOfTrees > 200)
                                density = 0.01f;
                            else if (noOfTrees > 150)
                                density = 0.005f;
                            else if (noOfTrees > 100)
                                density = 0.0f;
                            else
                                density = 0.0f;

                            // The loop runs while the int i is below the float density, so any
                            // positive density (0.01 or 0.005) runs it exactly once and 0 never;
                            // each qualifying cell gets at most one tree.
                            for (int i = 0; i < density; i++)
                            {
                                // The offsets move the tree up to one unit toward -X and -Z within
                                // the cell, but its height is the cell corner's, not an
                                // interpolated value.
                                float xOffset = (float)random.Next(1000) / 1000f;
                                float zOffset = (float)random.Next(1000) / 1000f;
                                Vector3 treePos = new Vector3(x - xOffset, 0, -(float)y - zOffset);
                                treePos.Y = heightData[x, y];
                                treeList.Add(treePos);
                            }
                        }
                    }
                }
            return treeList;
        }

    
         /// <summary>
         /// Fills a resolution by resolution texture with random red values from 0 to 0.999; green
         /// and blue are 0.
         /// </summary>
         Texture2D CreateStaticMap(int resolution)
        {
            Random random = new Random();
            Color[] perlinNoise = new Color[resolution * resolution];
            for (int i = 0; i < resolution; i++)
                for (int j = 0; j < resolution; j++)
                {
                    perlinNoise[i + j * resolution] = new Color(new Vector3((float)random.Next(1000) / 1000f, 0f, 0f));
                }
            Texture2D noiseMapTexture = new Texture2D(device, resolution, resolution, 1, TextureUsage.None, SurfaceFormat.Color);
            noiseMapTexture.SetData(perlinNoise);
            return noiseMapTexture;
        }
        /// <summary>
        /// Corners run from -1 to 1 in X and Y with texture coordinates 0 to 1. In strip order they
        /// form two triangles covering the target.
        /// </summary>
        VertexPositionTexture[] SetUpFullscreenVertices()
        {
            VertexPositionTexture[] vertices = new VertexPositionTexture[4];

            vertices[0] = new VertexPositionTexture(
                new Vector3(-1, 1, 0.0f), new Vector2(0.0f, 1.0f));
            vertices[1] = new VertexPositionTexture(
                new Vector3(1, 1, 0.0f), new Vector2(1.0f, 1.0f));
            vertices[2] = new VertexPositionTexture(
                new Vector3(-1, -1, 0.0f), new Vector2(0.0f, 0.0f));
            vertices[3] = new VertexPositionTexture(
                new Vector3(1, -1, 0.0f), new Vector2(1.0f, 0.0f));

            return vertices;
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }



        #region Update and Draw
        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // The previous pad state is kept before the new one is read, so every CheckInput call
            // in this update compares the same two snapshots.
            lastState = currentState;
            currentState = GamePad.GetState(firstPlayerIndex);


            switch(GameState)
            {

                case 0:
                    UpdateIntro(gameTime);
                    break;
                case 1:
                    UpdateLoading();
                    break;
                case 2:
                    UpdateMenu();
                    break;
                case 3:
                    UpdateGame(gameTime);
                    break;
                case 4:
                    UpdateCredits();
                    break;
                case 5:
                    UpdateTransition();
                    break;

            }

            

           // InitilizeParticleStuff adds components from the loader thread under this same lock,
           // so base.Update never walks the collection while it changes.
           lock (Components)
               base.Update(gameTime);
        }
        /// <summary>
        /// Initial view and projection only; UpdateCamera replaces both on every flight update.
        /// </summary>
        private void SetUpCamera()
        {
            viewMatrix = Matrix.CreateLookAt(new Vector3(200, 400, -200), new Vector3(8, 0, -6), new Vector3(0, 1, 0));
            projectionMatrix = Matrix.CreatePerspectiveFieldOfView(
                MathHelper.PiOver2, device.Viewport.AspectRatio, 0.2f, 500.0f);
        }
        /// <summary>
        /// Chase camera. The camera rotation eases 10% per update toward the plane's, and the
        /// offset eases 5% per update toward a higher spot while rolling on the ground. The offset
        /// is rotated into world space and added to the plane's position. The view is then rebuilt
        /// looking at the plane, and the reflection view is derived.
        /// </summary>
        void UpdateCamera()
        {
            cameraRotation = Quaternion.Lerp(cameraRotation, xwingRotation, 0.1f);
            if (Rolling)
            {
                DesiredCamPos = new Vector3(0.000f, 0.031f, 0.075f);
            }
            else
            {
                DesiredCamPos = new Vector3(0.000f, 0.0125f, 0.075f);
            }

            // TempCamPos moves 5% of the remaining distance each update; from zero toward (0,
            // 0.0125, 0.075) it first reaches (0, 0.000625, 0.00375).
            Vector3 movePos = Vector3.Lerp(TempCamPos, DesiredCamPos, 0.05f);
            TempCamPos = movePos;
            movePos = Vector3.Transform(movePos, Matrix.CreateFromQuaternion(cameraRotation));
            movePos += xwingPosition;

            Vector3 up = new Vector3(0, 1, 0);
            up = Vector3.Transform(up, Matrix.CreateFromQuaternion(cameraRotation));
            viewMatrix = Matrix.CreateLookAt(movePos, xwingPosition, up);
            projectionMatrix = Matrix.CreatePerspectiveFieldOfView(
                MathHelper.ToRadians(45), device.Viewport.AspectRatio, 0.02f, 550.0f);

            Vector3 forward = new Vector3(0.0f, 0.0f, -1.0f);
            Vector3 reflectionUp = new Vector3(0.0f, 1.0f, 0.0f);

            Vector3 rotatedForward = Vector3.Transform(forward, cameraRotation);
            Vector3 cameraLookAtVector = xwingPosition + rotatedForward;

            Vector3 rotatedReflectionUp = Vector3.Transform(reflectionUp, cameraRotation);

            Vector3 reflCameraPosition = xwingPosition;
            // Mirrors height about the water plane: y' = 2 × waterHeight - y, so a plane at height
            // 30 puts the reflection camera at 10 - 30 = -20.
            reflCameraPosition.Y = -xwingPosition.Y + waterHeight * 2;

            Vector3 reflTargetPos = cameraLookAtVector;
            reflTargetPos.Y = -cameraLookAtVector.Y + waterHeight * 2;

            Vector3 cameraRight = Vector3.Transform(new Vector3(1, 0, 0), cameraRotation);
            // The reflected camera's up vector is rebuilt as the cross product of the camera's
            // right vector and the reflected look direction, since only the eye and target are
            // mirrored.
            Vector3 invUpVector = Vector3.Cross(cameraRight, reflTargetPos - reflCameraPosition);

            reflectionViewMatrix = Matrix.CreateLookAt(reflCameraPosition, reflTargetPos, invUpVector);
        }




        /// <summary>
        /// Appends ten fixed target spheres of radius 2.5. Callers clear targetList first, or the
        /// fixed set is added again beside any targets still in the list.
        /// </summary>
        void AddTarget()
        {
            Vector3[] AddList = new Vector3[10];
            AddList[0] = new Vector3(70f, 150f, -15f);
            AddList[1] = new Vector3(50f, 30.0f, -100f);
            AddList[2] = new Vector3(100f, 10f, -220f);
            AddList[3] = new Vector3(150f, 40f, -40f);
            AddList[4] = new Vector3(200f, 15f, -60f);
            AddList[5] = new Vector3(200f, 50, -80f);
            AddList[6] = new Vector3(300f, 25f, -400f);
            AddList[7] = new Vector3(350f, 30.0f, -230f);
            AddList[8] = new Vector3(400f, 28f, -150f);
            AddList[9] = new Vector3(450f, 55f, -300f);
            for (int x = 0; x < AddList.Length; x++)
            {
                BoundingSphere newBound = new BoundingSphere(AddList[x], 2.5f);
                targetList.Add(newBound);
            }


        }
        /// <summary>
        /// Appends ten fixed rings of radius 3. RingsRemain starts at 25, and AddNewRing replaces
        /// each ring flown, so more than ten can be collected.
        /// </summary>
        void AddRings()
        {
            Vector3[] AddList = new Vector3[10];

            AddList[0] = new Vector3(10f, 40f, -100f);
            AddList[1] = new Vector3(20f, 70.0f, -100f);
            AddList[2] = new Vector3(140f, 50f, -320f);
            AddList[3] = new Vector3(250f, 40f, -40f);
            AddList[4] = new Vector3(100f, 22f, -60f);
            AddList[5] = new Vector3(10f, 25f, -180f);
            AddList[6] = new Vector3(300f, 35f, -40f);
            AddList[7] = new Vector3(250, 50f, -130f);
            AddList[8] = new Vector3(200f, 10, -50f);
            AddList[9] = new Vector3(310, 30.0f, -200f);
            for (int x = 0; x < AddList.Length; x++)
            {
                BoundingSphere newBound = new BoundingSphere(AddList[x], 3f);
                RingList.Add(newBound);
            }
        }
        /// <summary>
        /// Random ring: X from 50 to terrainLength - 51, height 10 to 109, Z from -50 to
        /// -(terrainWidth - 51). Each call seeds a new Random.
        /// </summary>
        void AddNewRing()
        {
            Random random = new Random();
            Vector3 Temp = new Vector3(random.Next(0, terrainLength - 100) + 50, random.Next(100) + 10, -(random.Next(0, terrainWidth - 100) + 50));
            BoundingSphere newBound = new BoundingSphere(Temp, 3f);
            RingList.Add(newBound);
        }
        /// <summary>
        /// Spends one missile, plays the launch sound and launches from five units ahead of the
        /// nose along Direction. The loop leaves LockPos at the highest index of a drone locked on
        /// this update, or -1 if none, so the missile flies straight.
        /// </summary>
        void AddMissile()
        {
            MissileSound.Play();
            MissilesRemaining--;
            Missile Temp;
            // The radius 50 is not used for hits; CheckCollisions and CheckDrones test only the
            // missile's centre.
            Temp.Bounds = new BoundingSphere(xwingPosition + Direction*5, 50f);
            Temp.Direction = Direction;
            Temp.DesiredDirection = Direction;
            Temp.speed = 1f;
            Temp.Dead = false;
            // Counted down once per update by CheckMissile; the missile dies when it goes below 0,
            // after 301 updates.
            Temp.LifeTime = 300;
            Temp.LockPos = -1;
            for (int x = 0; x < DroneList.Count; x++)
            {
                if (DroneList[x].IsLockedOn == true)
                {
                    Temp.LockPos = x;
                }
            }
            MissileList.Add(Temp);
        }
        
        /// <summary>
        /// Copies each missile out, updates it by ref and writes it back, because the list indexer
        /// returns a copy of the struct; after RemoveAt, x is stepped back so the next missile is
        /// not skipped.
        /// </summary>
        void UpdateMissile()
        {
           
            for(int x = 0; x < MissileList.Count; x++)
            {
                Missile TMissile = MissileList[x];
                CheckMissile(ref TMissile);
                MissileList[x] = TMissile;
                if (MissileList[x].Dead)
                {
                    MissileList.RemoveAt(x);
                    x--;
                }
            }
        }
        /// <summary>
        /// Moves the missile by speed along Direction, then checks it. It explodes below the ground
        /// sample, explodes if its target drone has never been locked on, and otherwise turns
        /// toward its target. The ground sample clamps X to the grid and uses -Z as the row.
        /// </summary>
        void CheckMissile(ref Missile TMissile)
        {
            TMissile.LifeTime--;
            TMissile.Bounds.Center += (TMissile.Direction * TMissile.speed);

            // Do we crash into the ground?
            if (TMissile.Bounds.Center.Y < heightData[Math.Min(terrainWidth - 1, Math.Max(0, (int)TMissile.Bounds.Center.X)), Math.Min(terrainLength - 1, Math.Max(-1 * (int)TMissile.Bounds.Center.Z, 0))])
            {
                Explosions.Add(new Explosion(2, TMissile.Bounds.Center, 0));
                TMissile.Dead = true;
            }
            // The range test keeps LockPos a valid index even when the drone list has shrunk.
            if (TMissile.LockPos >= 0 && TMissile.LockPos < DroneList.Count)
            {
                if (DroneList[TMissile.LockPos].WasLockedOn == false)
                {
                    Explosions.Add(new Explosion(2, TMissile.Bounds.Center, 0));
                    TMissile.Dead = true;
                }
                Vector3 newDir = TMissile.Bounds.Center - DroneList[TMissile.LockPos].Bounds.Center;
                newDir.Normalize();
                TMissile.DesiredDirection = -newDir;
                if (TMissile.Direction != TMissile.DesiredDirection)
                {
                    // A 0.99 lerp moves almost all the way to the target direction in one update,
                    // so a homing missile turns nearly at once; Direction is not renormalised, so
                    // its length and speed can dip during the turn.
                    TMissile.Direction = Vector3.Lerp(TMissile.Direction, TMissile.DesiredDirection, 0.99f);
                }


            }
            if (TMissile.LifeTime < 0)
            {
                TMissile.Dead = true;
            }
        }
        /// <summary>
        /// Builds each missile's world matrix from its flight direction with world up fixed, so
        /// missiles are drawn without roll.
        /// </summary>
        void DrawMissiles()
        {
            for (int x = 0; x < MissileList.Count; x++)
            {
                Matrix World = Matrix.Identity;
                World.Forward = -MissileList[x].Direction;
                World.Up = Vector3.Up;
                World.Right = Vector3.Cross(World.Forward, World.Up);
                World.Translation = MissileList[x].Bounds.Center;
                DrawModel1(MissileModel, World);
            }
        }
        /// <summary>
        /// Turns keyboard and pad input into roll, pitch and yaw for this update, and into
        /// throttle, brake, fire, missile and boost actions. The turn step is the frame time scaled
        /// by turnSpeedMultiplier × gameSpeed × (1 - thrust), so turning slows as speed rises. For
        /// a 16.67 ms frame on the propeller plane (0.6) at thrust 0.2, the step is 0.01667 × 0.6 ×
        /// 0.8 = 0.008.
        /// </summary>
        void ProcessInput(float amount, GameTime gameTime)
        {
            //Roll Control
            float leftrightRotation = 0f;
            float frameSeconds = (float)gameTime.ElapsedGameTime.TotalMilliseconds / 1000f;
            
            frameSeconds *= turnSpeedMultiplier * gameSpeed;
            frameSeconds *= (1f - thrust);

            KeyboardState keys = Keyboard.GetState();
            GamePadState gamePadState = GamePad.GetState(firstPlayerIndex);
            
            float yawRotation = 0f;
            float pitchRotation = 0f;

            bool vibrate = false;

            //Rolling
            if (Rolling == false)
            {
                leftrightRotation += gamePadState.ThumbSticks.Left.X * frameSeconds * 3.5f;
                if (keys.IsKeyDown(Keys.Right))
                {
                    leftrightRotation += (frameSeconds * 1.5f);
                }
                if (keys.IsKeyDown(Keys.Left))
                {
                    leftrightRotation -= (frameSeconds * 1.5f);
                }
            }
            else
            {
                yawRotation += gamePadState.ThumbSticks.Left.X * frameSeconds;
                if (keys.IsKeyDown(Keys.Right))
                {
                    yawRotation += (frameSeconds * 0.5f);
                }
                if (keys.IsKeyDown(Keys.Left))
                {
                    yawRotation -= (frameSeconds * 0.5f);
                }
            }

            float Leverage = 0.8f;
            
            // The default mapping yaws with the right stick; the other mapping yaws with the
            // shoulder buttons at 0.8 of that rate.
            if(DefaultControl)
                yawRotation += gamePadState.ThumbSticks.Right.X * (frameSeconds * Leverage);
            else
            {
                if (currentState.Buttons.RightShoulder == ButtonState.Pressed)
                {
                    yawRotation += frameSeconds * Leverage*0.8f;
                }
                if (currentState.Buttons.LeftShoulder == ButtonState.Pressed)
                {
                    yawRotation -= frameSeconds * Leverage*0.8f;
                }
            }
                
            if (keys.IsKeyDown(Keys.OemComma))
            {
                yawRotation += (frameSeconds * Leverage);
            }
            if (keys.IsKeyDown(Keys.OemPeriod))
            {
                yawRotation -= (frameSeconds * Leverage);
            }


           

            //
            //Pitch Control
            if (gamePadState.ThumbSticks.Left.Y > 0.0f)
            {
                if (Rolling)
                {
                    if (Direction.Y > 0.0f)
                    {
                        pitchRotation -= (gamePadState.ThumbSticks.Left.Y * frameSeconds)*0.75f;
                    }
                }
                else
                {
                    pitchRotation -= (gamePadState.ThumbSticks.Left.Y * frameSeconds) * 0.75f;
                }
            }
            if (gamePadState.ThumbSticks.Left.Y < 0.0f)
            {
                if (Rolling)
                {
                    if (Direction.Y < 0.1f)
                    {
                        pitchRotation -= gamePadState.ThumbSticks.Left.Y * frameSeconds;
                    }
                }
                else
                {
                    pitchRotation -= gamePadState.ThumbSticks.Left.Y * frameSeconds;
                }
            }
            // The arrow keys follow the same rule with limits of -0.2 and 0.3 on Direction.Y.
            if (keys.IsKeyDown(Keys.Up))
            {
                if (Rolling)
                {
                    if (Direction.Y > -0.2f)
                    {
                        pitchRotation -= (frameSeconds);
                    }
                }
                else
                {
                    pitchRotation -= (frameSeconds);
                }
            }
            if (keys.IsKeyDown(Keys.Down))
            {
                if(Rolling)
                {
                    if (Direction.Y < 0.3f)
                    {
                        pitchRotation += (frameSeconds);
                    }
                }
                else
                {
                    pitchRotation += (frameSeconds);
                }
            }

            // In the alternate mapping the right trigger boosts the jet (ship 0) only at full
            // throttle; releasing it, or reaching it below full throttle, resets BoostVal to 1.
            if (!DefaultControl)
            {
                if (gamePadState.IsButtonDown(Buttons.RightTrigger) && MaxAccell >= MaxThrustValue)
                {
                    if (shipSelection == 0)
                    {
                        vibrate = true;
                        GamePad.SetVibration(firstPlayerIndex, 0.3f, 0.3f);
                        BoostVal = 2.0f;
                    }
                }
                else
                {
                    BoostVal = 1.0f;
                }
            }

            // Each held update moves the throttle by 0.000015; the jet's cap of 0.002 takes about
            // 134 updates from zero. The tests come before each step, so the value can pass a
            // bound by less than one step.
            if (keys.IsKeyDown(Keys.A) || gamePadState.IsButtonDown(Buttons.RightTrigger))
            {
                if (MaxAccell < MaxThrustValue)
                {
                    MaxAccell += 0.000015f;
                }
            }
                
            if (keys.IsKeyDown(Keys.Z) || gamePadState.IsButtonDown(Buttons.LeftTrigger))
            {
                if (MaxAccell > 0.0f)
                {
                    MaxAccell -= 0.000015f;
                }
            }
            // accell follows the throttle at 0.000005 per update, so after the throttle reaches
            // full, thrust keeps building for a while.
            if (accell < MaxAccell)
            {
                accell += 0.000005f;
            }
            if (accell > MaxAccell)
            {
                accell -= 0.000005f;
            }

            // The brake is held on Space or B in the default mapping and on X in the other; it is
            // cleared on any update it is not held.
            if (DefaultControl)
            {
                if (keys.IsKeyDown(Keys.Space) || gamePadState.IsButtonDown(Buttons.B))
                {
                    Break = true;
                }
                else
                {
                    Break = false;
                }
            }
            else
            {
                if (gamePadState.IsButtonDown(Buttons.X))
                {
                    Break = true;
                }
                else
                {
                    Break = false;
                }
            }

            // Holding fire vibrates the pad every update, but a bullet spawns only when more than
            // 100 ms of game time has passed since the last one, so at most ten per second.
            if (DefaultControl)
            {
                if (keys.IsKeyDown(Keys.LeftControl) || gamePadState.IsButtonDown(Buttons.A))
                {
                    double currentTime = gameTime.TotalGameTime.TotalMilliseconds;
                    vibrate = true;
                    GamePad.SetVibration(firstPlayerIndex, 0.3f, 0.3f);
                    if (currentTime - lastBulletTime > 100)
                    {

                        GunShoot.Play(GunShotVolume);
                        Bullet newBullet = new Bullet();
                        newBullet.position = xwingPosition;
                        newBullet.rotation = xwingRotation;
                        newBullet.Time = 150;
                        bulletList.Add(newBullet);
                        lastBulletTime = currentTime;
                    }

                }
            }
            else
            {
                if (gamePadState.IsButtonDown(Buttons.A))
                {
                    double currentTime = gameTime.TotalGameTime.TotalMilliseconds;
                    vibrate = true;
                    GamePad.SetVibration(firstPlayerIndex, 0.3f, 0.3f);
                    if (currentTime - lastBulletTime > 100)
                    {

                        GunShoot.Play(GunShotVolume);
                        Bullet newBullet = new Bullet();
                        newBullet.position = xwingPosition;
                        newBullet.rotation = xwingRotation;
                        newBullet.Time = 150;
                        bulletList.Add(newBullet);
                        lastBulletTime = currentTime;
                    }
                }
            }

               

             // Y toggles the panel once per press through CheckInput, and H once per press against
             // the last frame's keys.
             if(CheckInput(Buttons.Y) || (keys.IsKeyDown(Keys.H) && !lastKeys.IsKeyDown(Keys.H)))
             {
                 if (showAchievementBox)
                 {
                     showAchievementBox = false;
                 }
                 else
                 {
                     showAchievementBox = true;
                 }
             }
             lastKeys = keys;

            //missile
             if (DefaultControl)
             {
                 if (CheckInput(Buttons.X))
                 {
                     if (MissilesRemaining > 0)
                     {
                         AddMissile();
                     }
                 }
             }
             else
             {
                 if (CheckInput(Buttons.B))
                 {
                     if (MissilesRemaining > 0)
                     {
                         AddMissile();
                     }
                 }
             }

            // In the default mapping the right shoulder boosts, doubling the thrust added per
            // update, but only for the jet.
            if(DefaultControl)
            {           
                if (currentState.Buttons.RightShoulder == ButtonState.Pressed)
                {
                    if (shipSelection == 0)
                    {
                        vibrate = true;
                        GamePad.SetVibration(firstPlayerIndex, 0.3f, 0.3f);
                        BoostVal = 2.0f;
                    }
                }
                else
                {
                    BoostVal = 1.0f;
                }
            }
            // Vibration stays on only if firing or boosting set vibrate this frame; otherwise it
            // is cleared.
            if (vibrate == false)
            {
                GamePad.SetVibration(firstPlayerIndex, 0.000f, 0.000f);
            }
            // Below thrust 0.1 in the air the nose drops by frameSeconds × (1 - 10 × thrust); at
            // thrust 0.05 that is half the rate, and at 0.1 it stops. It also stops once the nose
            // points straight down.
            if (thrust < 0.1f)
            {
                if (Rolling == false)
                {
                    if (Direction.Y > -1.0f)
                    {
                        pitchRotation -= 1.0f * frameSeconds * Math.Max(0f, 1f - (thrust * 10f));
                    }
                }
            }

            // Roll is about -Z, pitch about X and yaw about -Y; the three are combined in that
            // order and multiplied into xwingRotation, so they add to the current attitude rather
            // than replace it.
            Quaternion rotationRoll = Quaternion.CreateFromAxisAngle(new Vector3(0, 0, -1), leftrightRotation);
            Quaternion rotationPitch = Quaternion.CreateFromAxisAngle(new Vector3(1, 0, 0), pitchRotation);
            Quaternion rotationYaw = Quaternion.CreateFromAxisAngle(new Vector3(0, -1, 0), yawRotation);
            xwingRotation *= (rotationRoll * rotationPitch * rotationYaw);
            updown = pitchRotation;
        }

        /// <summary>
        /// Bullet step: moves the position speed units along the rotation's forward (-Z) and counts
        /// down the bullet's life by one.
        /// </summary>
        private void MoveForward(ref Vector3 position, Quaternion rotationQuat, float speed, ref int time)
        {
            Vector3 addVector = Vector3.Transform(new Vector3(0, 0, -1), rotationQuat);
            position += addVector * speed;
            time--;
        }
        /// <summary>
        /// Flight physics for one update, applied to the position passed by ref (the caller passes
        /// xwingPosition). It burns fuel, updates thrust through drag, climb and gravity, moves the
        /// plane, updates gravity and lift, clamps to the ground and the map edges, slowly levels
        /// the attitude, and drives the engine song.
        /// </summary>
        private void MoveForward(ref Vector3 position, Quaternion rotationQuat)
        {
            float amount = 1f;
            if (GasRemaining <= 0)
            {
                amount = 0f;
            }
            else
            {
                GasRemaining -= 4f * thrust;
            }
            if (GasRemaining < 1000)
            {
                LowGas = true;
            }
            else
            {
                LowGas = false;
            }
            Direction = Vector3.Transform(new Vector3(0.0f, 0.0f, -1.0f), rotationQuat);

            // Without brakes drag grows with speed: in level flight at full jet throttle, t = (t +
            // 0.002) × (0.9995 - t/50) settles near t ≈ 0.30, an AirSpeed of about 300 before
            // gravity effects.
            if (Break)
            {
                DragFactor = 0.98f;
            }
            else
            {
                DragFactor = 0.9995f - thrust / 50f;
            }
            // Pitch input bleeds speed: a pitch step of 0.01 in one update multiplies thrust by
            // 0.999.
            TurnDragFactor = 1f - Math.Abs(updown)/10f;
            thrust += (float)Math.Max(0.0, amount * accell * BoostVal);
            thrust *= DragFactor;
            thrust *= TurnDragFactor;
            // Adds the gravity velocity along the nose. Diving while falling (both Y values
            // negative) gains thrust, and climbing while falling loses it.
            thrust += GravVelo.Y / 40f * Direction.Y;
            if (thrust < 0)
            {
                thrust = 0;
            }
            // The movement is forward × thrust plus GravVelo, scaled by 0.8; this vector is also
            // the sink rate tested below.
            addVector = Vector3.Transform(new Vector3(0.0f, 0.0f, -1.0f), rotationQuat) * (float)thrust;
            addVector += GravVelo;
            addVector *= 0.8f;
            AirSpeed = 1000.0f * thrust;
            position += addVector;
            Gravity = Vector3.Down * .001f;
            // Lift grows with speed and is greatest in level flight: thrust / 150 × (1 -
            // |Direction.Y|). At thrust 0.3 level it is 0.002, twice the 0.001 of gravity per
            // update.
            Lift = Vector3.Up * ((AirSpeed/1000f / (150f)) * (1f - Math.Abs(Direction.Y)));
            GravVelo += Gravity;
            // Lift is added only while GravVelo points down, so it can cancel a fall but is not
            // applied while GravVelo points up.
            if (GravVelo.Y < 0)
            {
                GravVelo += Lift;
            }
            // Damping grows with GravVelo's length, which keeps this velocity small.
            GravVelo *= (0.999f-GravVelo.Length()/10f);
            // Above altitude 1800 (180 units over the ground) accell drops 0.00001 per update,
            // limiting the climb.
            if (altitude > 1800)
            {
                if (accell > 0.0f)
                {
                    accell -= 0.00001f;
                }
            }
            // Samples the ground under the plane with X and -Z truncated and clamped to the grid;
            // (353.7, y, -370.2) reads heightData[353, 370].
            currentHeight = 0.15f + heightData[Math.Min(terrainWidth-1,Math.Max(0 ,(int)position.X)), Math.Min(terrainLength-1,Math.Max(-1*(int)position.Z,0))];
            if (position.Y <= currentHeight)
            {
                GravVelo = Vector3.Zero;
                // Touching down destroys the plane if it sinks faster than 0.04 per update, ends
                // up 4 or more units below the surface, or is faster than AirSpeed 175; otherwise
                // it stops on the ground.
                if (addVector.Y < -0.04 || currentHeight - position.Y >= 4.0f || AirSpeed > 175)
                {
                    Explosions.Add(new Explosion(20, xwingPosition, 1));
                    Explode.Play(ExplodeVolume); PlaneDead = true;
                }
                position.Y = currentHeight;
            }
            if (position.Y < currentHeight + 0.1f)
            {
                Rolling = true;
            }
            else
            {
                Rolling = false;
            }
            ThrustAmount = (PrecentFactor * (10000f * MaxAccell));
            EngineVolume = (ThrustAmount / 100f);
            // Altitude is measured from the ground height of this update, plus its 0.15 offset.
            altitude = 10.0f * (xwingPosition.Y-currentHeight);

            // Holds the plane at least ten units inside the map edges and sets OutOfMap so the HUD
            // shows RETURN TO AREA.
            OutOfMap = false;
            if (position.X > terrainLength - 10)
            {
                OutOfMap = true;
                position.X = terrainLength - 10;
            }
            if (position.Z < -terrainWidth + 10)
            {
                OutOfMap = true;
                position.Z = -terrainLength + 10;
            }
            if (position.X < 10)
            {
                OutOfMap = true;
                position.X = 10;
            }
            if (position.Z > -10)
            {
                OutOfMap = true;
                position.Z = -10;
            }


            
            // Zeroing the X and Z parts gives an orientation with yaw only. XNA's Quaternion.Lerp
            // normalises its result, so a 0.5% step each update slowly rolls and pitches the plane
            // back toward level.
            Quaternion DesiredRotation = xwingRotation;

            DesiredRotation.X = 0f;
            DesiredRotation.Z = 0f;
            xwingRotation = Quaternion.Lerp(xwingRotation, DesiredRotation, 0.005f);

            // After a pause or the menu the engine song is not playing, so it is started once here
            // on repeat; its volume then follows the throttle percent.
            if (EngineSoundPlaying == false)
            {
                MenuThemePlaying = false;
                MediaPlayer.Stop();
                MediaPlayer.Play(EngineSound);
                MediaPlayer.IsRepeating = true;
                EngineSoundPlaying = true;
            }
            MediaPlayer.Volume = (ThrustAmount / 100f);
        }


        /// <summary>
        /// On the first dead update the wreck is moved back ten units along Direction. The counter
        /// then runs from 180 below 0, 181 updates in all, before ResetPlane respawns the plane and
        /// the counter reloads.
        /// </summary>
        void KillPlane()
        {
            if (killCount == killCountValue)
            {
                xwingPosition -= Direction * 10;
            }
            killCount--;
            if (killCount < 0)
            {
                ResetPlane();
                PlaneDead = false;
                killCount = killCountValue;
            }
        }

        /// <summary>
        /// A target falls when a bullet position or a missile centre lies inside its sphere, and
        /// the target timer starts. A ring counts when it contains the plane's position: it adds
        /// GasRingAmount of fuel and five missiles (ten for ship 2) and is replaced by a random
        /// ring. The break allows one ring per update.
        /// </summary>
        void CheckCollisions()
        {

            for (int x = 0; x < targetList.Count; x++)
            {
                BoundingSphere Temp = targetList[x];
                for (int y = 0; y < bulletList.Count; y++)
                {
                    if (Temp.Contains(bulletList[y].position) == ContainmentType.Contains)
                    {
                        TargetSound.Play(RingTargetVolume);
                        targetList.RemoveAt(x);
                        targetTimeGo = true;
                        break;
                    }
                }
                // The x < targetList.Count test guards against the target having been removed by a
                // bullet hit just above.
                for (int y = 0; y < MissileList.Count && x < targetList.Count; y++)
                {
                    Temp = targetList[x];
                    if (Temp.Contains(MissileList[y].Bounds.Center) == ContainmentType.Contains)
                    {
                        TargetSound.Play(RingTargetVolume);
                        targetList.RemoveAt(x);
                        targetTimeGo = true;
                        break;
                    }
                }
            }
            
            for (int x = 0; x < RingList.Count; x++)
            {
                BoundingSphere Temp = RingList[x];
                if (Temp.Contains(xwingPosition) == ContainmentType.Contains)
                {
                    RingsRemain--;
                    RingSound.Play(RingTargetVolume);
                    GasRemaining += GasRingAmount;
                    if (shipSelection == 2)
                    {
                        MissilesRemaining += 5;
                    }
                    MissilesRemaining += 5;
                    RingList.RemoveAt(x);
                    AddNewRing();
                    break;
                }
            }

        }


        /// <summary>
        /// Respawns at a fixed point facing almost a half turn about Y, with full fuel, zero
        /// throttle and thrust, and ten missiles (twenty for ship 2). SelectShip runs last so the
        /// model, engine song and handling match shipSelection.
        /// </summary>
        void ResetPlane()
        {
            if (shipSelection == 2)
            {
                MissilesRemaining = 20;
            }
            else
            {
                MissilesRemaining = 10;
            }
            GravVelo = Vector3.Zero;
            GasRemaining = 15000;
            MaxAccell = 0.0f;
            xwingPosition = new Vector3(353.000f, 30.0f, -370.000f);
            xwingRotation = new Quaternion(0, -1f, 0, -0.03f);
            accell = 0.00000f;

            thrust = 0;
            MaxAlt = 0f;
            SelectShip(shipSelection);
        }
        /// <summary>
        /// Restores the ten fixed targets and rings, clears all achievement flags and drones, and
        /// colours every achievement line green. UpdateDrones then adds drones back one per update.
        /// </summary>
        void ResetAchievements()
        {
            GameDone = 0;
            underAltCount = 0;
            underAlt = false;
            targetList = new List<BoundingSphere>();
            RingList = new List<BoundingSphere>();
            AddTarget();
            AddRings();
            RingsRemain = 25;
            AllTargetKilled = false;
            AllRingsFlown = false;
            MaxSpeedAcheved = false;
            MaxAlt = 0;
            MaxAltAchevement = false;
            LandAchevement = false;
            DronesKilled = 0;
            DroneAchevement = false;
            DroneList = new List<Drone>();

            for (int x = 0; x < 7; x++)
            {
                AchevementColor[x] = Color.Green;
            }
        }

        /// <summary>
        /// Checks each achievement once per flight update and adds its points to GameDone the first
        /// time it is met. The points are 20 + 20 + 20 + 20 + 60 + 10 + 20 = 170, the divisor of
        /// GameCompleted.
        /// </summary>
        void UpdateAchievements()
        {
            GameCompleted = GameDone / (10f * 17f);
           
            // Low, fast flight means altitude under 60 and AirSpeed over 150; it must last more
            // than 30 × 60 = 1800 updates in a row.
            if (altitude < 60 && AirSpeed > 150)
            {
                underAltCount++;
            }
            else
            {
                underAltCount = 0;
            }
            if (underAltCount > 30 * 60 && underAlt == false)
            {
                underAlt = true;
                GameDone+=20;
                ActivateAchevementMovie();
            }
            // Once the first target is hit, targetTime counts down 3600 updates; at 0 all ten
            // targets return and the timer stops until the next hit.
            if (targetTime > 0)
            {
                if (targetTimeGo)
                {
                    targetTime--;
                }
            }
            else
            {
                targetTimeGo = false;
                targetTime = targetTimeValue;
                targetList = new List<BoundingSphere>();
                AddTarget();
            }
            if (AllTargetKilled == false)
            {
                TargetsRemain = targetList.Count;
                if (TargetsRemain <= 0)
                {
                    AllTargetKilled = true;
                    ActivateAchevementMovie();
                    GameDone += 20;
                }
            }

            if (AllRingsFlown == false)
            {

                if (RingsRemain <= 0)
                {
                    AllRingsFlown = true;
                    ActivateAchevementMovie();
                    GameDone += 20;
                }
            }

            // TopSpeed records the fastest AirSpeed; the speed achievement needs more than the
            // ship's shipTopSpeed.
            if (AirSpeed > TopSpeed)
            {
                TopSpeed = (int)AirSpeed;
                if (AirSpeed > shipTopSpeed)
                {
                    if (MaxSpeedAcheved == false)
                    {
                        MaxSpeedAcheved = true;
                        ActivateAchevementMovie();
                        GameDone += 20;
                    }
                }
            }
            if (DronesKilled >= 25 && DroneAchevement == false)
            {
                DroneAchevement = true;
                ActivateAchevementMovie();
                GameDone += 60;
            }
            if (MaxAlt < altitude)
            {
                MaxAlt = altitude;
                if (altitude > 1000)
                {
                    if (MaxAltAchevement == false)
                    {
                        MaxAltAchevement = true;
                        ActivateAchevementMovie();
                        GameDone += 10;
                    }
                }
            }
            // Landing counts once altitude has ever passed 200 and the plane is then on the ground
            // below AirSpeed 25.
            if ((MaxAlt > 200) && Rolling && LandAchevement == false)
            {
                if (AirSpeed < 25)
                {
                    LandAchevement = true;
                    ActivateAchevementMovie();
                    GameDone += 20;
                }
            }
        }

        /// <summary>
        /// Each bullet moves two units along its firing rotation per update and is dropped once its
        /// Time goes below 0, after 151 updates.
        /// </summary>
        void UpdateBulletPositions(float moveSpeed)
        {
            for (int x = 0; x < bulletList.Count; x++)
            {
                Bullet BTemp = bulletList[x];
                MoveForward(ref BTemp.position, BTemp.rotation, 2, ref BTemp.Time);               
                bulletList[x] = BTemp;
                if (bulletList[x].Time < 0)
                {
                    bulletList.RemoveAt(x);
                    x--;
                }
            }
        }
        void DrawText()
        {
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Texture, SaveStateMode.SaveState);
            spriteBatch.End();

        }

        /// <summary>
        /// While locked on, the lock tone repeats every 31 updates. While fuel is low, the warning
        /// repeats every Duration.Seconds × 60 updates. Seconds is only the whole-second part of
        /// the duration, so a clip of 2.5 s repeats every 120.
        /// </summary>
        void UpdateFX()
        {
            if (LockedOn)
            {
                lockOnCount--;
                if (lockOnCount < 0)
                {
                    LockOn.Play(0.5f);
                    lockOnCount = 30;
                }
            }
            if (LowGas)
            {
                lowGasCount--;
                if (lowGasCount < 0)
                {
                    LowFuel.Play(1f);
                    lowGasCount = LowFuel.Duration.Seconds * 60;
                }
            }
        }
      
        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>

        protected override void Draw(GameTime gameTime)
        {
            // Dispatches drawing on the same GameState as Update.
            switch (GameState)
            {

                case 0:
                    DrawIntro();
                    break;
                case 1:
                    DrawLoading();
                    break;
                case 2:
                    DrawMenu();
                    break;
                case 3:
                    {
                        float time = (float)gameTime.TotalGameTime.TotalMilliseconds / 100.0f;
                        // The three render-target passes run before the back buffer is cleared,
                        // because each of them switches the render target. The reflection pass
                        // draws the sky with last frame's cloudMap, since GeneratePerlinNoise runs
                        // after it.
                        DrawRefractionMap();
                        DrawReflectionMap();
                        GeneratePerlinNoise(time);
                        device.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1.0f, 0);

                        // The sky dome goes first with depth writes off, so everything drawn
                        // afterwards covers it.
                        DrawSkyDome(viewMatrix);
                        DrawTerrain(viewMatrix);
                        DrawWater(time);
                        DrawBillboards(viewMatrix);
                        DrawModel1(Line, Line1World);
                        DrawModel1(Flat, FlatWorld);
                        DrawTargets();
                        DrawRings();
                        DrawDrones();
                        DrawBullets();
                        DrawMissiles();
                        // Particles are spawned here in Draw, and DrawParticles only hands the
                        // particle systems the camera; the systems themselves are components drawn
                        // by base.Draw below.
                        UpdateParticleStuff(gameTime);
                        DrawParticles();

                        if(PlaneDead == false)
                            DrawModel(xwingModel, xwingPosition, xwingRotation);
                        DrawText();
                        DrawMovies(gameTime);
                    }
                    break;
                case 4:
                    DrawCredits();
                    break;
                case 5:
                    DrawTransition(gameTime);
                    break;
            }

            // Same lock as in Update, against the loader thread adding particle components.
            lock (Components)
                base.Draw(gameTime);
            // The pause screen and HUD are drawn after base.Draw, so they sit above the particle
            // components.
            if (GameState == 3)
            {
                if(pause)
                    DrawPause();
                DrawHUD();
            }
        }

        /// <summary>
        /// Draws the completion box, the achievement panel, the altimeter, the speed meter and the
        /// warning texts. The boxes slide 10% of the way per frame toward on-screen or off-screen
        /// spots, chosen by showAchievementBox.
        /// </summary>
        void DrawHUD()
        {
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);
            
            Vector2 GCBoxDestPos;
            if(showAchievementBox)
            {
                GCBoxDestPos = new Vector2(GraphicsDevice.Viewport.Width / 2 - GCBox.Width / 2, 75f);
            }
            else
            {
                GCBoxDestPos = new Vector2(GraphicsDevice.Viewport.Width / 2 - GCBox.Width / 2, -100f);
            }
            GCBoxPos = Vector2.Lerp(GCBoxPos, GCBoxDestPos, 0.1f);
            spriteBatch.Draw(GCBox, GCBoxPos,
                Color.White);
            // The completion bar's drawn width eases toward the mask width × GameCompleted; at
            // half completion it settles at half the mask width.
            MeterBarLength = Vector2.Lerp(MeterBarLength, new Vector2(GCBoxMask.Width * GameCompleted, 0f), 0.05f);
            spriteBatch.Draw(GCBoxMask, new Rectangle((int)GCBoxPos.X + 25, (int)GCBoxPos.Y, (int)MeterBarLength.X, GCBoxMask.Height),
                Color.White);
            spriteBatch.DrawString(spriteFont, "Game Completed", new Vector2(GCBoxPos.X + 140, GCBoxPos.Y-2), Color.Green);
            spriteBatch.Draw(GCBoxGlass, GCBoxPos,
                Color.White);

            int OffX = GraphicsDevice.Viewport.Width / 2 - AchievementBox.Width / 2 + 30;
                
            Vector2 AchevementBoxDest;
            if(showAchievementBox)
            {
                AchevementBoxDest = new Vector2(OffX,500);
            }
            else
            {
                AchevementBoxDest = new Vector2(OffX, 900);
            }

            AchevementBoxPos = Vector2.Lerp(AchevementBoxPos, AchevementBoxDest, 0.1f);
            float PX = AchevementBoxPos.X;
            float PY = AchevementBoxPos.Y;
            float s = 30;
            float sc = 0.65f;
            Vector2 offset = new Vector2(0,0);
            if(underAlt)
            {
                AchevementColor[0] = Color.Red;
            }
            if (AllTargetKilled)
            {
                AchevementColor[1] = Color.Red;
            }
            if(AllRingsFlown)
            {
                AchevementColor[2] = Color.Red;
            }
            if(MaxSpeedAcheved)
            {
                AchevementColor[3] = Color.Red;
            }
            if(DroneAchevement)
            {
                AchevementColor[4] = Color.Red;
            }
            if(LandAchevement)
            {
                AchevementColor[5] = Color.Red;
            }
            if (MaxAltAchevement)
            {
                AchevementColor[6] = Color.Red;
            }

            spriteBatch.Draw(AchievementBox, new Vector2(PX - s, PY - s), Color.White);
            
            spriteBatch.DrawString(spriteFont, "Rings Collected: " + (25 - RingsRemain).ToString() + "/25", new Vector2(PX, PY + s * 0f), AchevementColor[2], 0f, Vector2.Zero, sc, SpriteEffects.None, 0f);
            spriteBatch.DrawString(spriteFont, "Targets Destroyed: " + (10 - TargetsRemain).ToString() + "/10", new Vector2(PX, PY + s * 1f), AchevementColor[1], 0f, Vector2.Zero, sc, SpriteEffects.None, 0f);
            spriteBatch.DrawString(spriteFont, "Drones Killed: " + DronesKilled.ToString() + "/25 ", new Vector2(PX, PY + s * 2f), AchevementColor[4], 0f, Vector2.Zero, sc, SpriteEffects.None, 0f);
            // underAltCount counts updates, so dividing by 60 shows seconds.
            spriteBatch.DrawString(spriteFont, "Time Under 60ft: " + (underAltCount / 60).ToString() + "/30SEC", new Vector2(PX, PY + s * 3f), AchevementColor[0], 0f, Vector2.Zero, sc, SpriteEffects.None, 0f);
            spriteBatch.DrawString(spriteFont, "Max Altitude: " + ((int)MaxAlt).ToString() + "/1000ft", new Vector2(PX, PY + s * 4f), AchevementColor[6], 0f, Vector2.Zero, sc, SpriteEffects.None, 0f);
            spriteBatch.DrawString(spriteFont, "Top Speed: " + TopSpeed.ToString() + "/" + shipTopSpeed.ToString(), new Vector2(PX, PY + s * 5f), AchevementColor[3], 0f, Vector2.Zero, sc, SpriteEffects.None, 0f);
            spriteBatch.DrawString(spriteFont, "Safe Landing: " + LandAchevement.ToString(), new Vector2(PX, PY + s * 6f), AchevementColor[5], 0f, Vector2.Zero, sc, SpriteEffects.None, 0f);
            spriteBatch.DrawString(spriteFont, "          PRESS (Y) TO HIDE", new Vector2(PX, PY + s * 7f), Color.White, 0f, Vector2.Zero, sc, SpriteEffects.None, 0f);
            spriteBatch.Draw(GlassPanel, new Vector2(PX - s + offset.X, PY - s + offset.Y), Color.White);


            Vector2 AltMeterLocation = new Vector2(100f, 150f);
            // The bar slides down the meter by (meter height - bar height) × (1 - altitude /
            // 1200). Altitude 600 puts it halfway, and the Max with 0 keeps it at the top above
            // 1200.
            float DifferenceY = AltMeterLocation.Y + Math.Max(0, ((AltMeter.Height - AltBar.Height) * (1 - (altitude / 1200))));

            float DifferenceX = AltMeterLocation.X;

            spriteBatch.Draw(AltMeter, AltMeterLocation, Color.White);
            spriteBatch.Draw(AltBar, new Vector2(DifferenceX, DifferenceY), Color.White);
            spriteBatch.DrawString(spriteFont, ((int)altitude).ToString() + "FT", new Vector2(DifferenceX + AltBar.Width, DifferenceY), Color.Red);
            spriteBatch.DrawString(spriteFont, ((int)GasRemaining).ToString() + "lbs", new Vector2(AltMeterLocation.X, AltMeterLocation.Y - 80f), Color.Red);
            spriteBatch.DrawString(spriteFont, ("MISSILES: " + MissilesRemaining.ToString()), new Vector2(AltMeterLocation.X, AltMeterLocation.Y - 40f), Color.Red);

            Vector2 SpeedMeterLocation = new Vector2(1100f, 150f);
            // The speed bar uses the same layout with a full scale of 500.
            float DifferenceYS = SpeedMeterLocation.Y + Math.Max(0, ((SpeedMeter.Height - SpeedBar.Height) * (1 - (AirSpeed / 500))));
            float DifferenceXS = SpeedMeterLocation.X;
            // The throttle percent is clamped to 0..100 for display only.
            spriteBatch.DrawString(spriteFont, Math.Min(100,Math.Max(0,(int)ThrustAmount)).ToString() + "%", new Vector2(SpeedMeterLocation.X, SpeedMeterLocation.Y - 40f), Color.Red);
            spriteBatch.Draw(SpeedMeter, SpeedMeterLocation, Color.White);
            spriteBatch.Draw(SpeedBar, new Vector2(DifferenceXS, DifferenceYS), Color.White);
            spriteBatch.DrawString(spriteFont, ((int)AirSpeed).ToString() + "MPH", new Vector2(DifferenceXS - AltBar.Width - 30, DifferenceYS), Color.Red);

            if (targetTimeGo == true)
            {
                spriteBatch.DrawString(spriteFont, "TIME REMAINING: " + targetTime.ToString(), new Vector2(480, 150), Color.Red);
            }
            if (LowGas == true)
            {
                spriteBatch.DrawString(spriteFont, "LOW FUEL COLLECT RINGS", new Vector2(450, 500), Color.Red);
            }
            if (LockedOn)
            {
                spriteBatch.DrawString(spriteFont, "MISSILE LOCK", new Vector2(550, 600), Color.Red);
            }
            if (OutOfMap)
            {
                spriteBatch.DrawString(spriteFont, "RETURN TO AREA", new Vector2(525, 640), Color.Red);
            }
            if (Break)
            {
                spriteBatch.DrawString(spriteFont, "BRAKE", new Vector2(GraphicsDevice.Viewport.Width / 2 - 40, 700f), Color.Red);
            }
            spriteBatch.End();
        }

        /// <summary>
        /// The foreach casts every mesh effect to BasicEffect, so models drawn here must use
        /// BasicEffect or the cast throws. Default lighting and the current view and projection are
        /// applied per mesh.
        /// </summary>
        void DrawModel1(Model model, Matrix world)
        {
            Matrix[] transforms = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(transforms);

            graphics.SynchronizeWithVerticalRetrace = true;

            device.RenderState.PointSpriteEnable = true;
            device.RenderState.DepthBufferWriteEnable = true;
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.EnableDefaultLighting();
                    effect.PreferPerPixelLighting = true;
                    effect.World = transforms[mesh.ParentBone.Index] * world;
                    effect.View = viewMatrix;
                    effect.Projection = projectionMatrix;
                }
                mesh.Draw();
            }
            device.RenderState.PointSpriteEnable = false;
            device.RenderState.DepthBufferWriteEnable = true;
        }
        /// <summary>
        /// Draws exhaust and propeller models without per-pixel lighting. Alpha blending is turned
        /// on only for the jet's flame and is switched off again after the draw.
        /// </summary>
        void DrawModelT(Model model, Matrix world)
        {
            Matrix[] transforms = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(transforms);

            graphics.SynchronizeWithVerticalRetrace = true;

            device.RenderState.PointSpriteEnable = true;
            device.RenderState.DepthBufferWriteEnable = true;

            if (shipSelection == 0)
            {
                device.RenderState.AlphaBlendEnable = true;
       
            }
            
                foreach (ModelMesh mesh in model.Meshes)
                {
                    foreach (BasicEffect effect in mesh.Effects)
                    {
                        effect.PreferPerPixelLighting = false;
                        effect.SpecularPower = 1f;
                        
                        effect.World = transforms[mesh.ParentBone.Index] * world;
                        effect.View = viewMatrix;
                        effect.Projection = projectionMatrix;
                    }
                    mesh.Draw();
                }
                device.RenderState.AlphaBlendEnable = false;
            device.RenderState.PointSpriteEnable = false;
            device.RenderState.DepthBufferWriteEnable = true;
        }
          
        /// <summary>
        /// Draws with the shared effect's Colored technique, lit from lightDirection with ambient
        /// 0.5.
        /// </summary>
        void DrawModel3(Model model, Matrix world)
        {
            Matrix currWorldMatrix = world;
            Matrix[] transforms = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(transforms);

            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (Effect effect in mesh.Effects)
                {
                    effect.CurrentTechnique = effect.Techniques["Colored"];
                    effect.Parameters["xWorld"].SetValue(
                       transforms[mesh.ParentBone.Index] * currWorldMatrix);
                    effect.Parameters["xView"].SetValue(viewMatrix);
                    effect.Parameters["xProjection"].SetValue(projectionMatrix);
                    effect.Parameters["xEnableLighting"].SetValue(true);
                    effect.Parameters["xLightDirection"].SetValue(lightDirection);
                    effect.Parameters["xAmbient"].SetValue(0.5f);
                }
                mesh.Draw();
            }
        }
        /// <summary>
        /// Draws the plane scaled by 0.00025 and turned half a turn about Y before its rotation,
        /// then its exhaust or propeller frame. Flame length along Z is scale × (1 + (1 + r × 2 ×
        /// BoostVal) × ThrustAmount/100), with random r in [0, 1): at full throttle without boost
        /// it varies from 2 to just under 4 times the scale.
        /// </summary>
        void DrawModel(Model model, Vector3 pos, Quaternion Rotation)
        {
            float scaler = 0.00025f;            
            Matrix World = Matrix.CreateScale(scaler, scaler, scaler) * Matrix.CreateRotationY(MathHelper.Pi) * Matrix.CreateFromQuaternion(Rotation) * Matrix.CreateTranslation(pos);

            DrawModel1(model, World);


            float TScaler;
            if (ThrustIndex < 2)
            {
                ThrustIndex++;
            }
            else
            {
                ThrustIndex = 0;
            }

            if (shipSelection == 0)
            {
                TScaler = scaler * (1 + (1f + (float)ThrustRandom.NextDouble()*(BoostVal * 2)) * (ThrustAmount / 100f));
                World = Matrix.CreateScale(scaler, scaler, TScaler) * Matrix.CreateRotationY(MathHelper.Pi) * Matrix.CreateFromQuaternion(Rotation) * Matrix.CreateTranslation(pos);
                DrawModelT(Thrust[ThrustIndex], World);
            }
            else if (shipSelection == 1)
            {
                TScaler = scaler;
                World = Matrix.CreateScale(scaler, scaler, TScaler) * Matrix.CreateRotationY(MathHelper.Pi) * Matrix.CreateFromQuaternion(Rotation) * Matrix.CreateTranslation(pos);
                DrawModelT(Propeller[ThrustIndex], World);
            }
            else if (shipSelection == 2)
            {
                TScaler = scaler * (1 + (1f + (float)ThrustRandom.NextDouble() * (BoostVal *2)) * (ThrustAmount / 100f));
                World = Matrix.CreateScale(scaler, scaler, TScaler) * Matrix.CreateRotationY(MathHelper.Pi) * Matrix.CreateFromQuaternion(Rotation) * Matrix.CreateTranslation(pos);
                DrawModelT(A10Thrust[ThrustIndex], World);
            }

        }
        /// <summary>
        /// Drones face their heading with the vertical part removed, so they are always drawn
        /// level.
        /// </summary>
        void DrawDrones()
        {
            for (int x = 0; x < DroneList.Count; x++)
            {
                Matrix TWorld = Matrix.Identity;
                Vector3 addVector = -DroneList[x].Direction;
                addVector.Y = 0;
                TWorld.Forward = addVector;
                TWorld.Forward = Vector3.Normalize(TWorld.Forward);

                TWorld.Right = Vector3.Cross(TWorld.Forward, TWorld.Up);
                TWorld.Right = Vector3.Normalize(TWorld.Right);

                TWorld.Translation = DroneList[x].Bounds.Center;
                
                DrawModel1(DroneModel, TWorld);
            }
        }
        void DrawTargets()
        {

            for (int x = 0; x < targetList.Count; x++)
            {
                Matrix World = Matrix.CreateScale(0.25f) * Matrix.CreateTranslation(targetList[x].Center);
                DrawModel1(targetModel, World);

            }
        }

        void DrawRings()
        {
            for (int x = 0; x < RingList.Count; x++)
            {
                Matrix World = Matrix.Identity;
                World.Up = Vector3.Up;
                World.Right = Vector3.Right;
                World.Forward = Vector3.Forward;
                World.Translation = RingList[x].Center;
                DrawModel1(RingModel, World);
            }
        }




        /// <summary>
        /// Builds one point sprite of size 50 per bullet each frame and draws them with additive
        /// blending (One, One), so overlapping rounds brighten.
        /// </summary>
        void DrawBullets()
        {
            VertexPointSprite[] vertices;
            if (bulletList.Count > 0)
            {
                vertices = new VertexPointSprite[bulletList.Count];
                for (int x = 0; x < bulletList.Count; x++)
                {
                    vertices[x] = new VertexPointSprite(bulletList[x].position, 50);
                }

                // Draw the point sprites using our custom effect file.
                #region Draw point sprites.
                effect.CurrentTechnique = effect.Techniques["PointSprites"];

                Matrix WorldViewProjection = Matrix.Identity;
                effect.Parameters["xWorld"].SetValue(WorldViewProjection);
                effect.Parameters["xView"].SetValue(viewMatrix);
                effect.Parameters["xProjection"].SetValue(projectionMatrix);

                // Set the texture that this point sprite will use.
                effect.Parameters["xTexture"].SetValue(bulletTexture);

                // Set per device render states.
                device.RenderState.PointSpriteEnable = true;
                device.RenderState.AlphaBlendEnable = true;
                device.RenderState.SourceBlend = Blend.One;
                device.RenderState.DestinationBlend = Blend.One;

                effect.Begin();
                foreach (EffectPass pass in effect.CurrentTechnique.Passes)
                {
                    pass.Begin();

                    // Draw the point sprites. The declaration we set tells it to use
                    // the position and size information we defined.
                    device.VertexDeclaration = pointSpriteVertexDeclaration;
                    device.DrawUserPrimitives<VertexPointSprite>(
                        PrimitiveType.PointList, vertices, 0, vertices.Length);

                    pass.End();
                }

                #endregion
                effect.End();
                device.RenderState.PointSpriteEnable = false;
                device.RenderState.AlphaBlendEnable = false;
            }
        }
        /// <summary>
        /// Draws the whole terrain grid with the MultiTextured technique. The vertex and triangle
        /// counts come from the buffer sizes, so they follow whatever CopyToTerrainBuffers stored.
        /// </summary>
        void DrawTerrain(Matrix currentViewMatrix)
        {
            effect.CurrentTechnique = effect.Techniques["MultiTextured"];
            effect.Parameters["xTexture0"].SetValue(sandTexture);
            effect.Parameters["xTexture1"].SetValue(grassTexture);
            effect.Parameters["xTexture2"].SetValue(rockTexture);
            effect.Parameters["xTexture3"].SetValue(snowTexture);

            Matrix worldMatrix = Matrix.Identity;
            effect.Parameters["xWorld"].SetValue(worldMatrix);
            effect.Parameters["xView"].SetValue(currentViewMatrix);
            effect.Parameters["xProjection"].SetValue(projectionMatrix);

            effect.Parameters["xEnableLighting"].SetValue(true);
            effect.Parameters["xAmbient"].SetValue(0.4f);

            effect.Parameters["xLightDirection"].SetValue(new Vector3(-0.5f, -1, -0.5f));

            effect.Begin();
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Begin();

                device.Vertices[0].SetSource(terrainVertexBuffer, 0, VertexMultitextured.SizeInBytes);
                device.Indices = terrainIndexBuffer;
                device.VertexDeclaration = terrainVertexDeclaration;

                int noVertices = terrainVertexBuffer.SizeInBytes / VertexMultitextured.SizeInBytes;
                int noTriangles = terrainIndexBuffer.SizeInBytes / sizeof(int) / 3;
                device.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, noVertices, 0,
                noTriangles);
                pass.End();
            }
            effect.End();
        }
        /// <summary>
        /// Tests a sphere against the targets; on a hit it removes that target, calls AddTarget and
        /// reports Target.
        /// </summary>
        private CollisionType CheckCollision(BoundingSphere sphere)
        {
            for (int index = 0; index < targetList.Count; index++)
            {
                BoundingSphere target = targetList[index];
                if (target.Contains(sphere) != ContainmentType.Disjoint)
                {
                    targetList.RemoveAt(index);
                    index--;
                    AddTarget();
                    return CollisionType.Target;
                }
            }
            return CollisionType.None;
        }
        

        /// <summary>
        /// The dome is centred on the plane, so it moves with it and can never be reached. It is
        /// lowered by 0.3 before a scale of 100, which puts it 30 units down.
        /// </summary>
        void DrawSkyDome(Matrix currentViewMatrix)
        {
            device.RenderState.DepthBufferWriteEnable = false;
            Matrix[] modelTransforms = new Matrix[skyDome.Bones.Count];
            skyDome.CopyAbsoluteBoneTransformsTo(modelTransforms);

            Matrix wm = (Matrix.CreateTranslation(0, -0.3f, 0)) *
                Matrix.CreateScale(100) *
                  Matrix.CreateTranslation(xwingPosition);

            foreach (ModelMesh mesh in skyDome.Meshes)
            {
                foreach (Effect currentEffect in mesh.Effects)
                {
                    Matrix currentWorldMatrix =
                      modelTransforms[mesh.ParentBone.Index] * wm;
                    currentEffect.CurrentTechnique = currentEffect.Techniques["SkyDome"];
                    currentEffect.Parameters["xWorld"].SetValue(currentWorldMatrix);
                    currentEffect.Parameters["xView"].SetValue(currentViewMatrix);
                    currentEffect.Parameters["xProjection"].SetValue(projectionMatrix);
                    currentEffect.Parameters["xTexture"].SetValue(cloudMap);
                }
                mesh.Draw();
            }
            device.RenderState.DepthBufferWriteEnable = true;
        }
        /// <summary>
        /// The device clip planes here act in clip space, so the world plane is transformed by the
        /// inverse transpose of view × projection. Coefficients (0, -1, 0, h) keep points where h -
        /// y ≥ 0, below height h; clipSide negates them to keep the part above.
        /// </summary>
        Plane CreatePlane(float height, Vector3 planeNormalDirection, Matrix currentViewMatrix, bool clipSide)
        {
            planeNormalDirection.Normalize();
            Vector4 planeCoeffs = new Vector4(planeNormalDirection, height);
            if (clipSide)
                planeCoeffs *= -1;

            Matrix worldViewProjection = currentViewMatrix * projectionMatrix;
            Matrix inverseWorldViewProjection = Matrix.Invert(worldViewProjection);
            inverseWorldViewProjection = Matrix.Transpose(inverseWorldViewProjection);

            planeCoeffs = Vector4.Transform(planeCoeffs, inverseWorldViewProjection);
            Plane finalPlane = new Plane(planeCoeffs);

            return finalPlane;
        }

        void DrawRefractionMap()
        {
            // Keeps everything below waterHeight + 1.5 = 6.5, so the terrain seen through the
            // water is drawn with a small margin above the surface.
            Plane refractionPlane = CreatePlane(waterHeight + 1.5f, new Vector3(0, -1, 0), viewMatrix, false);
            device.ClipPlanes[0].Plane = refractionPlane;
            device.ClipPlanes[0].IsEnabled = true;

            device.SetRenderTarget(0, refractionRenderTarget);
            device.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1.0f, 0);
            DrawTerrain(viewMatrix);

            device.ClipPlanes[0].IsEnabled = false;
            device.SetRenderTarget(0, null);
            refractionMap = refractionRenderTarget.GetTexture();
        }
        void DrawReflectionMap()
        {
            // With the side flipped, the plane keeps everything above waterHeight - 0.5 = 4.5, as
            // seen from the mirrored camera.
            Plane reflectionPlane = CreatePlane(waterHeight - 0.5f, new Vector3(0, -1, 0), reflectionViewMatrix, true);
            device.ClipPlanes[0].Plane = reflectionPlane;
            device.ClipPlanes[0].IsEnabled = true;

            device.SetRenderTarget(0, reflectionRenderTarget);
            device.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.LightBlue, 1.0f, 0);
            DrawSkyDome(reflectionViewMatrix);
            DrawTerrain(reflectionViewMatrix);

            device.ClipPlanes[0].IsEnabled = false;
            device.SetRenderTarget(0, null);
            reflectionMap = reflectionRenderTarget.GetTexture();
        }
        /// <summary>
        /// Draws the water quad with both maps. The camera position passed to the shader is the
        /// plane's, and time arrives in tenths of a second from Draw.
        /// </summary>
        void DrawWater(float time)
        {
            effect.CurrentTechnique = effect.Techniques["Water"];

            Matrix worldMatrix = Matrix.Identity;
            effect.Parameters["xWorld"].SetValue(worldMatrix);
            effect.Parameters["xView"].SetValue(viewMatrix);
            effect.Parameters["xReflectionView"].SetValue(reflectionViewMatrix);
            effect.Parameters["xProjection"].SetValue(projectionMatrix);

            effect.Parameters["xReflectionMap"].SetValue(reflectionMap);
            effect.Parameters["xRefractionMap"].SetValue(refractionMap);

            effect.Parameters["xWaterBumpMap"].SetValue(waterBumpMap);
            effect.Parameters["xWaveLength"].SetValue(0.1f);
            effect.Parameters["xWaveHeight"].SetValue(0.3f);

            effect.Parameters["xCamPos"].SetValue(xwingPosition);
            effect.Parameters["xTime"].SetValue(time);
            effect.Parameters["xWindForce"].SetValue(0.002f);
            effect.Parameters["xWindDirection"].SetValue(windDirection);

            effect.Begin();
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Begin();

                device.Vertices[0].SetSource(waterVertexBuffer, 0, VertexPositionTexture.SizeInBytes);
                device.VertexDeclaration = waterVertexDeclaration;

                int noVertices = waterVertexBuffer.SizeInBytes / VertexPositionTexture.SizeInBytes;
                device.DrawPrimitives(PrimitiveType.TriangleList, 0, noVertices / 3);
                pass.End();
            }
            effect.End();
        }


        /// <summary>
        /// Draws the trees twice. The first pass draws only texels with alpha 200 or more, writing
        /// depth. The second draws the rest blended, without depth writes, so soft edges do not
        /// hide trees behind them. All changed render states are reset at the end.
        /// </summary>
        void DrawBillboards(Matrix currentViewMatrix)
        {
            bbEffect.CurrentTechnique = bbEffect.Techniques["CylBillboard"];
            bbEffect.Parameters["xWorld"].SetValue(Matrix.Identity);
            bbEffect.Parameters["xView"].SetValue(currentViewMatrix);
            bbEffect.Parameters["xProjection"].SetValue(projectionMatrix);
            bbEffect.Parameters["xCamPos"].SetValue(xwingPosition);
            bbEffect.Parameters["xAllowedRotDir"].SetValue(new Vector3(0, 1, 0));
            bbEffect.Parameters["xBillboardTexture"].SetValue(treeTexture);

            bbEffect.Begin();

            device.Vertices[0].SetSource(
                treeVertexBuffer, 0, VertexPositionTexture.SizeInBytes);
            device.VertexDeclaration = treeVertexDeclaration;

            int noVertices = treeVertexBuffer.SizeInBytes / VertexPositionTexture.SizeInBytes;
            int noTriangles = noVertices / 3;

            //first draw the solid pixels. We enable alpha testing and 
            //write to the depth buffer.
            device.RenderState.AlphaTestEnable = true;
            device.RenderState.AlphaFunction = CompareFunction.GreaterEqual;
            device.RenderState.ReferenceAlpha = 200;

            bbEffect.CurrentTechnique.Passes[0].Begin();
            device.DrawPrimitives(PrimitiveType.TriangleList, 0, noTriangles);
            bbEffect.CurrentTechnique.Passes[0].End();

            //now the alpha pixels are drawn. Alpha test is still enabled, but now we do
            //not write to depth buffer
            device.RenderState.DepthBufferWriteEnable = false;
            device.RenderState.AlphaBlendEnable = true;
            device.RenderState.SourceBlend = Blend.SourceAlpha;
            device.RenderState.DestinationBlend = Blend.InverseSourceAlpha;

            device.RenderState.AlphaTestEnable = true;
            device.RenderState.AlphaFunction = CompareFunction.Less;
            device.RenderState.ReferenceAlpha = 200;

            bbEffect.CurrentTechnique.Passes[0].Begin();
            device.DrawPrimitives(PrimitiveType.TriangleList, 0, noTriangles);
            bbEffect.CurrentTechnique.Passes[0].End();


            device.RenderState.AlphaBlendEnable = false;
            device.RenderState.DepthBufferWriteEnable = true;
            device.RenderState.AlphaTestEnable = false;

            bbEffect.End();
        }

        /// <summary>
        /// Renders the noise technique over a full target and replaces cloudMap with the result,
        /// which DrawSkyDome then uses. Time is divided again by 1000, to milliseconds / 100000.
        /// </summary>
        void GeneratePerlinNoise(float time)
        {
            device.SetRenderTarget(0, cloudsRenderTarget);
            device.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1.0f, 0);

            effect.CurrentTechnique = effect.Techniques["PerlinNoise"];
            effect.Parameters["xTexture"].SetValue(cloudStaticMap);
            effect.Parameters["xOvercast"].SetValue(1.1f);
            effect.Parameters["xTime"].SetValue(time / 1000.0f);

            effect.Begin();
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Begin();

                device.VertexDeclaration = fullScreenVertexDeclaration;
                device.DrawUserPrimitives(PrimitiveType.TriangleStrip, fullScreenVertices, 0, 2);

                pass.End();
            }
            effect.End();

            device.SetRenderTarget(0, null);
            cloudMap = cloudsRenderTarget.GetTexture();
        }

        #endregion
        /// <summary>
        /// Reports true only on the update a button goes from released to pressed. Triggers count
        /// when they cross 0.1. Thumbstick directions count only when that axis read exactly 0 on
        /// the previous update, so holding a direction fires once. Any button not listed returns
        /// false.
        /// </summary>
        private bool CheckInput(Buttons Button)
        {
            switch (Button)
            {
                case (Buttons.A):
                    if (currentState.Buttons.A == ButtonState.Pressed && lastState.Buttons.A == ButtonState.Released)
                    {
                        return true;
                    }
                    break;
                case (Buttons.X):
                    if (currentState.Buttons.X == ButtonState.Pressed && lastState.Buttons.X == ButtonState.Released)
                    {
                        return true;
                    }
                    break;
                case(Buttons.Y):
                    if (currentState.Buttons.Y == ButtonState.Pressed && lastState.Buttons.Y == ButtonState.Released)
                    {
                        return true;
                    }
                    break;
                case (Buttons.B):
                    if (currentState.Buttons.B == ButtonState.Pressed && lastState.Buttons.B == ButtonState.Released)
                    {
                        return true;
                    }
                    break;
                case (Buttons.Back):
                    if (currentState.Buttons.Back == ButtonState.Pressed && lastState.Buttons.Back == ButtonState.Released)
                    {
                        return true;
                    }
                    break;
                case (Buttons.Start):
                    if (currentState.Buttons.Start == ButtonState.Pressed && lastState.Buttons.Start == ButtonState.Released)
                    {
                        return true;
                    }
                    break;
                case (Buttons.DPadDown):
                    if (currentState.DPad.Down == ButtonState.Pressed && lastState.DPad.Down == ButtonState.Released)
                    {
                        return true;
                    }
                    break;
                case (Buttons.DPadLeft):
                    if (currentState.DPad.Left == ButtonState.Pressed && lastState.DPad.Left == ButtonState.Released)
                    {
                        return true;
                    }
                    break;
                case (Buttons.DPadRight):
                    if (currentState.DPad.Right == ButtonState.Pressed && lastState.DPad.Right == ButtonState.Released)
                    {
                        return true;
                    }
                    break;
                case (Buttons.DPadUp):
                    if (currentState.DPad.Up == ButtonState.Pressed && lastState.DPad.Up == ButtonState.Released)
                    {
                        return true;
                    }
                    break;
                case (Buttons.LeftShoulder):
                    if (currentState.Buttons.LeftShoulder == ButtonState.Pressed && lastState.Buttons.LeftShoulder == ButtonState.Released)
                    {
                        return true;
                    }
                    break;
                case (Buttons.LeftStick):
                    if (currentState.Buttons.LeftStick == ButtonState.Pressed && lastState.Buttons.LeftStick == ButtonState.Released)
                    {
                        return true;
                    }
                    break;
                case (Buttons.LeftTrigger):
                    if (currentState.Triggers.Left > 0.1f && lastState.Triggers.Left < 0.1f)
                    {
                        return true;
                    }
                    break;
                case (Buttons.RightTrigger):
                    if (currentState.Triggers.Right > 0.1f && lastState.Triggers.Right < 0.1f)
                    {
                        return true;
                    }
                    break;
                case (Buttons.RightShoulder):
                    if (currentState.Buttons.RightShoulder == ButtonState.Pressed && lastState.Buttons.RightShoulder == ButtonState.Released)
                    {
                        return true;
                    }
                    break;
                case (Buttons.LeftThumbstickDown):
                    if (currentState.ThumbSticks.Left.Y < 0f && lastState.ThumbSticks.Left.Y == 0f)
                    {
                        return true;
                    }
                    break;
                case (Buttons.LeftThumbstickUp):
                    if (currentState.ThumbSticks.Left.Y > 0f && lastState.ThumbSticks.Left.Y == 0f)
                    {
                        return true;
                    }
                    break;
                case (Buttons.LeftThumbstickLeft):
                    if (currentState.ThumbSticks.Left.X < 0f && lastState.ThumbSticks.Left.X == 0f)
                    {
                        return true;
                    }
                    break;
                case (Buttons.LeftThumbstickRight):
                    if (currentState.ThumbSticks.Left.X > 0f && lastState.ThumbSticks.Left.X == 0f)
                    {
                        return true;
                    }
                    break;
                case (Buttons.RightThumbstickDown):
                    if (currentState.ThumbSticks.Right.Y < 0f && lastState.ThumbSticks.Right.Y == 0f)
                    {
                        return true;
                    }
                    break;
                case (Buttons.RightThumbstickUp):
                    if (currentState.ThumbSticks.Right.Y > 0f && lastState.ThumbSticks.Right.Y == 0f)
                    {
                        return true;
                    }
                    break;
                case (Buttons.RightThumbstickLeft):
                    if (currentState.ThumbSticks.Right.X < 0f && lastState.ThumbSticks.Right.X == 0f)
                    {
                        return true;
                    }
                    break;
                case (Buttons.RightThumbstickRight):
                    if (currentState.ThumbSticks.Right.X > 0f && lastState.ThumbSticks.Right.X == 0f)
                    {
                        return true;
                    }
                    break;

 
            }
            return false;
        }

        /// <summary>
        /// Sets handling, model, engine song and info panel for a ship. PrecentFactor keeps full
        /// throttle at 100 percent: for ship 1, 5 × (0.002 / 0.0013) × 10000 × 0.0013 = 100.
        /// </summary>
        void SelectShip(int ship)
        {
            switch (ship)
            {
                case (0):
                    turnSpeedMultiplier = 1.0f;
                    MaxThrustValue = 0.002f;
                    xwingModel = Ship0;
                    PrecentFactor = 5.0f;
                    shipTopSpeed = 500;
                    EngineSound = JetSound;
                    SelectedPlaneInfo = JetInfo;
                    break;
                case (1):
                    EngineSound = PropSound;
                    turnSpeedMultiplier = 0.6f;
                    MaxThrustValue = 0.0013f;
                    PrecentFactor = 5.0f * (0.002f / 0.0013f);
                    xwingModel = Ship1;
                    shipTopSpeed = 360;
                    SelectedPlaneInfo = PropInfo;
                    break;
                case (2):
                    SelectedPlaneInfo = A10Info;
                    turnSpeedMultiplier = 1.0f;
                    MaxThrustValue = 0.0015f;
                    xwingModel = Ship2;
                    PrecentFactor =5.0f * (0.002f / MaxThrustValue);
                    shipTopSpeed = 400;
                    EngineSound = JetSound;
                    break;
            }
        }

        /// <summary>
        /// Starts the logo movie and sound on the first update, then moves to the loading state
        /// once the movie reports done.
        /// </summary>
        private void UpdateIntro(GameTime gameTime)
        {
            if(IntroStarted == false)
            {
                IntroStarted = true;
                IntroMovie.Activate(new Rectangle(400,200,400,400));
                IntroSound.Play();
            }

            IntroMovie.Update(gameTime);
            if (IntroMovie.done)
            {
                GameState = 1;
            }

        }
        /// <summary>
        /// Plays the achievement sound and restarts the banner movie; DrawMovies shows it until it
        /// reports done.
        /// </summary>
        private void ActivateAchevementMovie()
        {
            AchevementSound.Play(1f);
            AchevementMovie.Activate(new Rectangle(240, 310, 800, 180));
        }
        /// <summary>
        /// The banner movie is advanced here in Draw, so it runs at the frame rate.
        /// </summary>
        private void DrawMovies(GameTime gameTime)
        {
            if (!AchevementMovie.done)
            {
                AchevementMovie.Update(gameTime);
                spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);
                spriteBatch.Draw(AchevementMovie.Sprite, AchevementMovie.destinationRect, AchevementMovie.sourceRect, Color.White);
                
                spriteBatch.End(); 
            }
        }

        /// <summary>
        /// Shots move against their angle's cosine and sine vector, the same way the ship moves
        /// while speedLoad is negative. Type 1 shots move 30 pixels a frame; type 2
        /// missiles move 10.
        /// </summary>
        private void UpdateShots(ref Shots shot)
        {
            shot.lifeTime--;
            shot.Velocity.X = (float)Math.Cos(shot.Rotation);
            shot.Velocity.Y = (float)Math.Sin(shot.Rotation);

            if (shot.Type == 1)
            {
                shot.Position -= shot.Velocity * 30;
            }
            else
            {
                shot.Position -= shot.Velocity * 10;
            }

            // Hitting an enemy sets lifeTime to 0. UpdateLoading removes shots only below 0, so
            // the shot lives one more update.
            for (int x = 0; x < LoadEnemyList.Count; x++)
            {
                Rectangle r = LoadEnemyList[x].Bounds;
                if(r.Intersects( new Rectangle((int)shot.Position.X,(int)shot.Position.Y, LoadEnemyTexture.Width, LoadEnemyTexture.Height)))
                {
                    shot.lifeTime = 0;
                }
            }
        }
        /// <summary>
        /// Moves the enemy against its heading by its speed and replaces Bounds with a 63 by 48
        /// rectangle at the new position. Gun shots under it cost 1 health each, a missile sets
        /// health to -10, and touching the ship sets it to 0; UpdateLoading removes enemies at 0 or
        /// below.
        /// </summary>
        private void UpdateLoadEnemies(ref LoadEnemy enemy)
        {
            enemy.Velocity.X = (float)Math.Cos(enemy.Rotation);
            enemy.Velocity.Y = (float)Math.Sin(enemy.Rotation);
            Vector2 EnemyPos = new Vector2(enemy.Bounds.Location.X, enemy.Bounds.Location.Y);
            EnemyPos -= enemy.Velocity * enemy.speed;

            if (enemy.Bounds.X > 1280)
            {
                enemy.Bounds.X = 0;
            }
            else if (enemy.Bounds.X < 0)
            {
                enemy.Bounds.X = 1280;
            }
            
            if (enemy.Bounds.Y > 800)
            {
                enemy.Bounds.Y = 0;
            }
            else if (enemy.Bounds.Y < 0)
            {
                enemy.Bounds.Y = 800;
            }
            enemy.Bounds = new Rectangle((int)EnemyPos.X, (int)EnemyPos.Y, 63, 48);
            
            for(int x = 0; x < ShotList.Count; x++)
            {
                if (enemy.Bounds.Intersects(new Rectangle((int)ShotList[x].Position.X, (int)ShotList[x].Position.Y,40,40)))
                {
                    if (ShotList[x].Type == 1)
                    {
                        enemy.Health--;
                    }
                    else
                    {
                        enemy.Health = -10;
                    }
                }
                    
            }
           
            if (enemy.Bounds.Intersects(new Rectangle((int)LoadShipPosition.X, (int)LoadShipPosition.Y,40,40)))
            {
                enemy.Health = 0;                
            }
        }
        /// <summary>
        /// Runs the mini game on the loading screen: scrolls the background, reads all four pads,
        /// fires shots and missiles, moves and wraps the ship, and updates shots and enemies. Once
        /// loading is done, it waits for Start or Enter to choose the player's pad.
        /// </summary>
        private void UpdateLoading()
        {
            // The background scrolls one pixel per update and jumps back to 0 after half its
            // width.
            if (LoadScreenPosition.X > -LoadingBackGround.Width / 2)
            {
                LoadScreenPosition.X -= 1;
            }
            else
            {
                LoadScreenPosition = Vector2.Zero;
            }
            float stickSensativity = 0.04f;

            // Shots fire every fourth update (timer reset to 3, fire below 0) and missiles every
            // 31st. The timers are shared, so several pads together fire no faster.
            shotTimer--;
            missileTimer--;
            for (PlayerIndex n = PlayerIndex.One; n <= PlayerIndex.Four; n++)
            {
                // Every pad's stick adds to the same ship, so pads pushed in opposite directions
                // cancel.
                speedLoad -= stickSensativity * GamePad.GetState(n).ThumbSticks.Left.Y;
                LoadShipAngle += (stickSensativity * GamePad.GetState(n).ThumbSticks.Left.X) / 2;
                if (GamePad.GetState(n).Buttons.A == ButtonState.Pressed)
                {
                    if (shotTimer < 0)
                    {
                        shotTimer = 3;
                        Shots TmpShot;
                        TmpShot.Position = LoadShipPosition;
                        TmpShot.Velocity = LoadShipVelocity;
                        TmpShot.Rotation = LoadShipAngle;
                        TmpShot.lifeTime = 150;
                        TmpShot.Type = 1;
                        ShotList.Add(TmpShot);
                    }
                }
                if (GamePad.GetState(n).Buttons.X == ButtonState.Pressed)
                {
                    if (missileTimer < 0)
                    {
                        
                        missileTimer = 30;
                        Shots TmpShot;
                        TmpShot.Position = LoadShipPosition;
                        TmpShot.Velocity = LoadShipVelocity;
                        TmpShot.Rotation = LoadShipAngle;
                        TmpShot.lifeTime = 150;
                        TmpShot.Type = 2;
                        ShotList.Add(TmpShot);
                    }
                }
            }

            // Only exact values of 0 and 2π are swapped; angles outside that range are left as
            // they are.
            if (LoadShipAngle == 0)
                {
                    LoadShipAngle = (float)Math.PI * 2;
                }
                else if (LoadShipAngle == (float)Math.PI * 2)
                {
                    LoadShipAngle = 0;
                }
            LoadShipVelocity.X = (float)Math.Cos(LoadShipAngle);
            LoadShipVelocity.Y = (float)Math.Sin(LoadShipAngle);
            LoadShipPosition += LoadShipVelocity * speedLoad;              
            
            
            // The ship wraps to the opposite edge after leaving the 1280 by 800 screen by its own
            // size.
            if (LoadShipPosition.X > 1280 + LoadingImage.Width)
            {
                LoadShipPosition.X = 0;
            }
            else if (LoadShipPosition.X < -LoadingImage.Width)
            {
                LoadShipPosition.X = 1280;
            }

            if (LoadShipPosition.Y > 800 + LoadingImage.Height)
            {
                LoadShipPosition.Y = 0;
            }
            else if (LoadShipPosition.Y < -LoadingImage.Height)
            {
                LoadShipPosition.Y = 800;
            }

            for (int x = 0; x < ShotList.Count; x++)
            {
                Shots TmpShot = ShotList[x];
                UpdateShots(ref TmpShot);
                ShotList[x] = TmpShot;
                if (ShotList[x].lifeTime < 0)
                {
                    ShotList.RemoveAt(x);
                    x--;

                }
            }
            for (int x = 0; x < LoadEnemyList.Count; x++)
            {
                LoadEnemy TmpEnemy = LoadEnemyList[x];
                UpdateLoadEnemies(ref TmpEnemy);
                LoadEnemyList[x] = TmpEnemy;
                if (LoadEnemyList[x].Dead || LoadEnemyList[x].Health <= 0)
                {
                    LoadEnemyList.RemoveAt(x);
                    x--;
                }
            }

            if (!player1Found && LoadingDone)
            {
                for (PlayerIndex n = PlayerIndex.One; n <= PlayerIndex.Four; n++)
                {
                    // The Enter test does not depend on n, so Enter selects the first pad checked,
                    // PlayerIndex.One.
                    if (GamePad.GetState(n).Buttons.Start == ButtonState.Pressed || Keyboard.GetState().IsKeyDown(Keys.Enter))
                    {
                        firstPlayerIndex = n;
                        player1Found = true;
                        ActivateTransition(2);
                        MenuSelect.Play(1f);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Menu with four entries, 0 to 3, that wrap in both directions. A starts flight, opens the
        /// buy screen, shows credits or opens the quit screen. While the quit or sign-in screen is
        /// up, input goes only to that screen.
        /// </summary>
        private void UpdateMenu()
        {
            if (MenuThemePlaying == false)
            {
                MediaPlayer.Volume = 1f;
                MediaPlayer.Play(MainTheme);
                MediaPlayer.IsRepeating = true;
                MenuThemePlaying = true;
            }

            if (!ShowQuitScreen && !ShowSignIn)
            {
                int menuLength = 3;

                if (CheckInput(Buttons.LeftThumbstickDown) || CheckInput(Buttons.RightThumbstickDown) || CheckInput(Buttons.DPadDown))
                {
                    if (menuSelection < menuLength)
                    {
                        menuSelection++;
                    }
                    else
                    {
                        menuSelection = 0;
                    }
                    Menu.Play(MenuVolume);
                }
                if (CheckInput(Buttons.LeftThumbstickUp) || CheckInput(Buttons.RightThumbstickUp) || CheckInput(Buttons.DPadUp))
                {
                    Menu.Play(MenuVolume);
                    if (menuSelection > 0)
                    {
                        menuSelection--;
                    }
                    else
                    {
                        menuSelection = menuLength;
                    }
                }
                if (CheckInput(Buttons.A))
                {
                    MenuSelect.Play(MenuVolume);
                    switch (menuSelection)
                    {
                        case (0):
                            ActivateTransition(3);
                            MediaPlayer.Stop();
                            MenuThemePlaying = false;
                            break;
                        case (1):
                            BuyScreen(firstPlayerIndex);
                            break;
                        case (2):
                            ActivateTransition(4);
                            break;
                        case (3):
                            ShowQuitScreen = true;
                            break;

                    }
                }

            }
            else
            {
                // On the quit screen A exits, B cancels, and X opens the buy screen in trial mode.
                // On the sign-in prompt A only closes it.
                if (!ShowSignIn)
                {
                    if (CheckInput(Buttons.A))
                    {
                        Exit();
                    }
                    if (CheckInput(Buttons.B))
                    {
                        ShowQuitScreen = false;
                    }
                    if (CheckInput(Buttons.X) && Guide.IsTrialMode == true)
                    {
                        BuyScreen(firstPlayerIndex);
                    }
                }
                else
                {
                    if (CheckInput(Buttons.A))
                    {
                        ShowSignIn = false;
                    }
                }
            }
        }
        /// <summary>
        /// A or B returns to the menu through the transition.
        /// </summary>
        private void UpdateCredits()
        {
            if (CheckInput(Buttons.B) || CheckInput(Buttons.A))
            {
                MenuSelect.Play(MenuVolume);
                ActivateTransition(2);
            }
        }
        /// <summary>
        /// Replays the background noise after its whole-second length × 60 updates; UpdateGame
        /// calls this even while paused.
        /// </summary>
        private void UpdateBackgroundFX()
        {
            jetSoundCount--;
            if (jetSoundCount < 0)
            {
                jetSoundCount = BackgroundNoise.Duration.Seconds * 60;
                BackgroundNoise.Play(1.0f);
            }
        }
        /// <summary>
        /// One flight update. While paused it handles the pause-screen buttons; unless paused, it
        /// steps the plane, achievements, bullets, missiles, drones, collisions and sounds. The
        /// camera and background sound update every call. ProcessInput runs before MoveForward so
        /// this update's input moves the plane, and UpdateCamera runs last so it follows the new
        /// position.
        /// </summary>
        private void UpdateGame(GameTime gameTime)
        {
            // While paused, vibration and music stop and EngineSoundPlaying is cleared so the
            // engine song restarts on resume. B returns to the menu without the transition, X
            // cycles the ship and respawns, and Y switches the control scheme. The press that
            // resumes does not pause again below.
            bool wasPaused = pause;
            if (pause)
            {
                GamePad.SetVibration(firstPlayerIndex, 0.000f, 0.000f);

                showAchievementBox = false;
                MediaPlayer.Stop();
                MenuThemePlaying = false;
                EngineSoundPlaying = false;
                if (CheckInput(Buttons.B))
                {
                    GameState = 2;
                }
                if (CheckInput(Buttons.X))
                {
                    if (shipSelection < 2)
                    {
                        shipSelection++;
                    }
                    else { shipSelection = 0; }
                    SelectShip(shipSelection);
                    ResetPlane();
                }
                if (CheckInput(Buttons.Y))
                {
                    if (DefaultControl)
                    {
                        DefaultControl = false;
                    }
                    else
                    {
                        DefaultControl = true;
                    }
                }
                if (CheckInput(Buttons.A) || CheckInput(Buttons.Start) || CheckInput(Buttons.Back))
                {
                    // In trial mode play resumes only with ship 1 selected; DrawPause shows LOCKED
                    // over the other ships.
                    if (Guide.IsTrialMode == true)
                    {
                        if (shipSelection == 1)
                        {
                            showAchievementBox = true;
                            pause = false;
                        }
                    }
                    else
                    {
                        showAchievementBox = true;
                        pause = false;
                    }
                }
            }

            // A disconnected pad or an open guide pauses the game.
            if (GamePad.GetState(firstPlayerIndex).IsConnected == false || Guide.IsVisible == true)
            {
                pause = true;
            }

            if (!pause)
            {
                if (!wasPaused && (CheckInput(Buttons.Start) || CheckInput(Buttons.Back)))
                {
                    pause = true;
                }

                float ElapsedTime = (float)gameTime.ElapsedGameTime.TotalMilliseconds / 1000f;
                // timeofUpdate is passed to UpdateBulletPositions, which moves bullets a fixed two
                // units per update and does not read it.
                float timeofUpdate = gameTime.ElapsedGameTime.Milliseconds / 500f * gameSpeed;

                // A dead plane gets no input or physics; KillPlane counts down to the respawn
                // instead.
                if (!PlaneDead)
                {
                    ProcessInput(ElapsedTime, gameTime);
                    MoveForward(ref xwingPosition, xwingRotation);
                }
                else
                {
                    KillPlane();
                }

                UpdateAchievements();

                UpdateBulletPositions(timeofUpdate);
                UpdateMissile();
                UpdateDrones();
                CheckCollisions();
                UpdateFX();
            }
            UpdateBackgroundFX();
            UpdateCamera();
        }
        /// <summary>
        /// Opens the marketplace only for a gamer signed in on this pad with IsSignedInToLive set,
        /// and only if the guide is not already open; otherwise it shows the sign-in prompt, which
        /// UpdateMenu lets A dismiss.
        /// </summary>
        public void BuyScreen(PlayerIndex player)
        {
            bool FoundPlayer = false;
            
            for(int x = 0; x < Gamer.SignedInGamers.Count; x++)
            {
                if (Gamer.SignedInGamers[x].PlayerIndex == player)
                {
                    if(Gamer.SignedInGamers[x].IsSignedInToLive)
                    {
                        FoundPlayer = true;
                    }
                }
            }

            if (FoundPlayer)
            {
                if (Guide.IsVisible == false)
                {
                    Guide.ShowMarketplace(player);
                }
            }
            else
            {
                ShowSignIn = true;
            }
           
        }

        private void DrawIntro()
        {
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);
            this.GraphicsDevice.Clear(Color.Black);
            
            spriteBatch.Draw(IntroMovie.Sprite, IntroMovie.destinationRect, IntroMovie.sourceRect, Color.White);
            spriteBatch.End();
        }
        /// <summary>
        /// With Deferred sorting, sprites are drawn in call order, so the background drawn near the
        /// end covers the shots, ship and enemies wherever it is opaque. The ship rotates about
        /// (80, half its height).
        /// </summary>
        private void DrawLoading()
        {
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);
            this.GraphicsDevice.Clear(Color.SkyBlue);
            for (int x = 0; x < ShotList.Count; x++)
            {
                if (ShotList[x].Type == 2)
                {
                    spriteBatch.Draw(LoadingMissile, ShotList[x].Position, null, Color.White, ShotList[x].Rotation,
                        new Vector2(LoadingMissile.Width / 2, LoadingMissile.Height / 2), 1f, SpriteEffects.None, 0f);
                }
                else
                {
                    spriteBatch.Draw(LoadingShot, ShotList[x].Position, null, Color.White, ShotList[x].Rotation,
                        new Vector2(LoadingShot.Width / 2, LoadingShot.Height / 2), 1f, SpriteEffects.None, 0f);
                }
            }
            if (LoadingDone)
            {
                // The PressStart image replaces the loading image once LoadingDone is set.
                spriteBatch.Draw(PressStart, LoadShipPosition, null, Color.White, LoadShipAngle,
                    new Vector2(80, PressStart.Height / 2), 1f,
                    SpriteEffects.None, 0f);
            }
            else
            {
                spriteBatch.Draw(LoadingImage, LoadShipPosition, null, Color.White, LoadShipAngle,
                    new Vector2(80, LoadingImage.Height / 2), 1f,
                    SpriteEffects.None, 0f);
            }
            for (int x = 0; x < LoadEnemyList.Count; x++)
            {
                spriteBatch.Draw(LoadEnemyTexture, new Vector2(LoadEnemyList[x].Bounds.Center.X, LoadEnemyList[x].Bounds.Center.Y), null, Color.White, LoadEnemyList[x].Rotation,
                    new Vector2(LoadEnemyTexture.Width / 2, LoadEnemyTexture.Height / 2), 1f,
                    SpriteEffects.None, 0f);
            }
            spriteBatch.Draw(LoadingBackGround, LoadScreenPosition, Color.White);
            spriteBatch.Draw(LoadMiniImage,new Vector2(95,695), Color.White);
            spriteBatch.End();
        }
        /// <summary>
        /// Draws the scrolling clouds, the menu, the selection arrow at row menuSelection (40
        /// pixels per row), and the quit or sign-in screen. The cloud scroll of two pixels per
        /// frame is done here in Draw.
        /// </summary>
        private void DrawMenu()
        {
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);
            if (CloudBackgroundPos.X > -(CloudBackground.Width/2))
            {
                CloudBackgroundPos.X -= 2;
            }
            else
            {
                CloudBackgroundPos = Vector2.Zero;
            }

            spriteBatch.Draw(CloudBackground, CloudBackgroundPos, Color.White);

            spriteBatch.Draw(MenuBackground, Vector2.Zero, Color.White);
            Vector2 Pos = new Vector2(150, 475);
            float s = 40;
            int i = 0;
            spriteBatch.DrawString(ChalkFont, "Start Simulation", new Vector2(Pos.X, Pos.Y + s * i), Color.White);
            i++;
            if (Guide.IsTrialMode == true)
            {
                spriteBatch.DrawString(ChalkFont, "Buy Full Version", new Vector2(Pos.X, Pos.Y + s * i), Color.White);
                i++;
            }
            else
            {
                spriteBatch.DrawString(ChalkFont, "Full Version Activated Enjoy!", new Vector2(Pos.X, Pos.Y + s * i), Color.White);
                i++;
            }
            spriteBatch.DrawString(ChalkFont, "Credits", new Vector2(Pos.X, Pos.Y + s * i), Color.White);
            i++;
            spriteBatch.DrawString(ChalkFont, "Exit", new Vector2(Pos.X, Pos.Y + s * i), Color.White);
            i++;
            spriteBatch.Draw(selectionIcon, new Vector2(Pos.X - selectionIcon.Width, Pos.Y + s * menuSelection + selectionIcon.Height/4), Color.White);

            Pos = new Vector2(600, 100);

            i = 0;

            if (ShowQuitScreen)
            {
                if (Guide.IsTrialMode == true)
                {
                    QuitScreenPosDesiredPos = new Vector2(GraphicsDevice.Viewport.Width / 2 - QuitScreen.Width / 2, GraphicsDevice.Viewport.Height / 2 - (QuitScreen.Height) / 2);
                    spriteBatch.Draw(QuitScreen, QuitScreenPos, Color.White);
                }
                else
                {
                    QuitScreenPosDesiredPos = new Vector2(GraphicsDevice.Viewport.Width / 2 - QuitScreen2.Width / 2, GraphicsDevice.Viewport.Height / 2 - (QuitScreen2.Height) / 2);
                    spriteBatch.Draw(QuitScreen2, QuitScreenPos, Color.White);
                }
                // The quit screen eases vertically 10% per frame toward centre, with X snapped;
                // hidden, it waits at Y -600 so it slides in again next time.
                QuitScreenPos = Vector2.Lerp(QuitScreenPos, QuitScreenPosDesiredPos, 0.1f);
                QuitScreenPos.X = QuitScreenPosDesiredPos.X;
            }
            else
            {
                QuitScreenPos.Y = -600;
                QuitScreenPos.X = QuitScreenPosDesiredPos.X;
            }
            if(ShowSignIn)
            {
                spriteBatch.Draw(SignInTexture, new Vector2(GraphicsDevice.Viewport.Width / 2 - SignInTexture.Width / 2, GraphicsDevice.Viewport.Height / 2 - (SignInTexture.Height) / 2), Color.White);
            }


            spriteBatch.End();
        }
        private void DrawCredits()
        {
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);
            if (CloudBackgroundPos.X > -(CloudBackground.Width / 2))
            {
                CloudBackgroundPos.X -= 2;
            }
            else
            {
                CloudBackgroundPos = Vector2.Zero;
            }
            
            spriteBatch.Draw(CloudBackground, CloudBackgroundPos, Color.White);
            spriteBatch.Draw(CreditScreen, Vector2.Zero, Color.White);
            spriteBatch.End();
        }
        /// <summary>
        /// Draws the control layout for the current mapping and the selected ship's info; in trial
        /// mode, ships other than 1 are marked LOCKED.
        /// </summary>
        private void DrawPause()
        {
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);
            Vector2 Position = new Vector2(GraphicsDevice.Viewport.Width / 2 - PauseBackground.Width / 2, GraphicsDevice.Viewport.Height / 2 - (PauseBackground.Height) / 2);
            if (DefaultControl)
            {
                spriteBatch.Draw(PauseBackground, Position, Color.White);
            }
            else 
            {
                spriteBatch.Draw(PauseBackground2, Position, Color.White);
            }
            spriteBatch.Draw(SelectedPlaneInfo, new Vector2(Position.X + 500, Position.Y + 50), Color.White);
            if (Guide.IsTrialMode == true)
            {
                if (shipSelection != 1)
                {
                    spriteBatch.DrawString(spriteFont, "LOCKED", new Vector2(Position.X + 540, Position.Y + 100), Color.Red);
                }
            }
            spriteBatch.End();
        }
        /// <summary>
        /// Resets the bomb and F22 sprites and the explosion flags, remembers the current state for
        /// the first half, then switches to state 5.
        /// </summary>
        private void ActivateTransition(int nextState)
        {
            TransitionPos = new Vector2(-TransitionTexture.Width, 400);
            BombPosition = new Vector2(-100, 400);
            F22Position = new Vector2(-100, 185);
            BombScale = 1f;
            TransitionDone = false;
            FirstHalf = true;
            TransitionLastState = GameState;
            GameState = 5;
            TransitionNextState = nextState;
            TransZoom = 1;
            ExplosionFrameCount = 0;
            ExplosionMoviePlayed = false;
        }

        private int ExplosionFrameCount = 0;
      

        /// <summary>
        /// The F22 moves 20 pixels per update and carries the bomb until it passes X 220. The bomb
        /// then moves 7 pixels per update and shrinks 0.015 per update, about 67 updates to reach
        /// 0, which starts the explosion movie. After 160 updates of the explosion the new screen
        /// is drawn beneath. Once the movie is done, the next update switches GameState to the
        /// target.
        /// </summary>
        private void UpdateTransition()
        {
            if (TransitionDone)
            {
                GameState = TransitionNextState;
            }
            F22Position.X += F22Speed;
            if (F22Position.X < 220f)
            {
                BombPosition = F22Position;
                BombPosition += BombOffset;
            }
            else
            {
                BombPosition.X += BombSpeed;
                if (BombScale > 0)
                {
                    BombScale -= 0.015f;
                }
                if (BombScale <= 0 && ExplosionMoviePlayed == false)
                {
                    ExplosionMoviePlayed = true;
                    ExplosionFrameCount = 0;
                    ActivateExplosionMovie();
                }
            }
            if(BombScale <=0 && ExplosionMovie.done)
            {
                TransitionDone = true;
            }
            if (ExplosionMoviePlayed == true)
            {
                ExplosionFrameCount++;
            }
            if (ExplosionFrameCount > 160)
            {
                FirstHalf = false;
            }
        }

        /// <summary>
        /// Draws the old or new screen beneath, chosen by FirstHalf, then the bomb, the F22 and the
        /// explosion on top. The flight branch repeats Draw's scene, but draws the HUD before the
        /// pause screen.
        /// </summary>
        private void DrawTransition(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.White);
            int DrawLastState = 0;
            if (FirstHalf)
            {
                DrawLastState = TransitionLastState;
            }
            else
            {
                DrawLastState = TransitionNextState;
            }
            switch (DrawLastState)
            {

                case 0:
                    DrawIntro();
                    break;
                case 1:
                    DrawLoading();
                    break;
                case 2:
                    DrawMenu();
                    break;
                case 3:
                    {
                        float time = (float)gameTime.TotalGameTime.TotalMilliseconds / 100.0f;
                        DrawRefractionMap();
                        DrawReflectionMap();
                        GeneratePerlinNoise(time);
                        device.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1.0f, 0);

                        DrawSkyDome(viewMatrix);
                        DrawTerrain(viewMatrix);
                        DrawWater(time);
                        DrawBillboards(viewMatrix);
                        DrawModel1(Line, Line1World);
                        DrawModel1(Flat, FlatWorld);
                        DrawTargets();
                        DrawRings();
                        DrawDrones();
                        DrawBullets();
                        DrawMissiles();
                        UpdateParticleStuff(gameTime);
                        DrawParticles();

                        if (PlaneDead == false)
                            DrawModel(xwingModel, xwingPosition, xwingRotation);
                        DrawText();
                        DrawHUD();
                        if (pause)
                            DrawPause();
                        DrawMovies(gameTime);
                    }
                    break;
                case 4:
                    DrawCredits();
                    break;
                
            }
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);
            spriteBatch.Draw(Bomb, BombPosition, null, Color.White, 0f, new Vector2(Bomb.Width / 2, Bomb.Height / 2), BombScale, SpriteEffects.None, 0f);
            spriteBatch.Draw(F22, F22Position, Color.White);
            if (!ExplosionMovie.done)
            {
                ExplosionMovie.Update(gameTime);
                spriteBatch.Draw(ExplosionMovie.Sprite, ExplosionMovie.destinationRect, ExplosionMovie.sourceRect, Color.White);
            }
            spriteBatch.End();
        }
        Model Line;
        Model Flat;
        Model targetModel;
        Model RingModel;
        Model BallModel;
        Model DroneModel;
        /// <summary>
        /// Plays the big explosion sound and runs the explosion movie once, over the whole 1280 by
        /// 800 screen.
        /// </summary>
        private void ActivateExplosionMovie()
        {
            UberExplosionSound.Play(1f);
            ExplosionMovie.Activate(new Rectangle(0, 0, 1280, 800));
            ExplosionMovie.loop = false;
        }


        /// <summary>
        /// Called from Draw in flight and during transitions, so these particle updates run once
        /// per drawn frame.
        /// </summary>
        public void UpdateParticleStuff(GameTime gameTime)
        {
            
            UpdateExplosions(gameTime);
            UpdateSmoke();
            UpdateProjectiles(gameTime);
            UpdateFire(gameTime);
                   
        }
        /// <summary>
        /// Creates and initialises the five particle systems and adds them as components. DrawOrder
        /// sets their draw sequence: the smoke plumes at 100, trails at 300, explosions at 400 and
        /// fire at 500.
        /// </summary>
        public void InitilizeParticleStuff()
        {
            particleEffect = Content.Load<Effect>("particle");
            explosionParticles = new ExplosionParticleSystem(this, Content);
            projectileTrailParticles = new ProjectileTrailParticleSystem(this, Content);
            smokePlumeParticles = new SmokePlumeParticleSystem(this, Content);
            MissileSmokePlumeParticles = new MissileSmokePlumeParticleSystem(this, Content);
            fireParticles = new FireParticleSystem(this, Content);
            MissileSmokePlumeParticles.Initialize();
            projectileTrailParticles.Initialize();
            smokePlumeParticles.Initialize();
            explosionParticles.Initialize();
            fireParticles.Initialize();
            MissileSmokePlumeParticles.DrawOrder = 100;
            smokePlumeParticles.DrawOrder = 100;
            projectileTrailParticles.DrawOrder = 300;
            explosionParticles.DrawOrder = 400;
            fireParticles.DrawOrder = 500;
            // LoadMain runs this on its own thread, so the components are added under the lock
            // that Update and Draw hold while base walks them.
            lock (Components)
            {
                this.Components.Add(explosionParticles);
                this.Components.Add(MissileSmokePlumeParticles);
                this.Components.Add(projectileTrailParticles);
                this.Components.Add(smokePlumeParticles);
                this.Components.Add(fireParticles);
            }

        }
        ParticleSystem explosionParticles;
        ParticleSystem explosionSmokeParticles;
        ParticleSystem projectileTrailParticles;
        ParticleSystem smokePlumeParticles;
        ParticleSystem MissileSmokePlumeParticles;

        /// <summary>
        /// The fire particle system.
        /// </summary>
        ParticleSystem fireParticles;

        /// <summary>
        /// The effect to use for drawing.
        /// </summary>
        Effect particleEffect;

        /// <summary>
        /// Each live explosion adds one particle projectile at its position per call, then loses
        /// one lifeTime; it is removed once lifeTime goes below 0.
        /// </summary>
        public void UpdateExplosions(GameTime gameTime)
        {
            timeToNextProjectile -= gameTime.ElapsedGameTime;
            for (int x = 0; x < Explosions.Count; x++)
            {
                if (Explosions[x] != null)
                {
                    for (int i = 0; i < 1; i++)
                    {
                        if (Explosions[x] != null)
                        {
                            projectiles.Add(new Projectile(explosionParticles, Explosions[x].position));
                        }
                    }
                }
                Explosions[x].lifeTime--;
                if(Explosions[x].lifeTime < 0)
                {
                    Explosions.RemoveAt(x);
                    x--;
                }
            }
        }
        public void UpdateFire(GameTime gameTime)
        {
            
        }
        /// <summary>
        /// The index advances only when a projectile is kept, so removing one does not skip the
        /// next.
        /// </summary>
        public void UpdateProjectiles(GameTime gameTime)
        {
            // Update the projectiles.
            int i = 0;
            while (i < projectiles.Count)
            {
                if (!projectiles[i].Update(gameTime))
                {
                    projectiles.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }

        /// <summary>
        /// Dead drones trail two smoke particles per call and missiles four, each at its current
        /// centre with no velocity.
        /// </summary>
        public void UpdateSmoke()
        {
            for (int x = 0; x < DroneList.Count; x++)
            {
                if (DroneList[x].dead)
                {
                    tempPos = DroneList[x].Bounds.Center;
                    for (int i = 0; i < 2; i++)
                    {
                        smokePlumeParticles.AddParticle(tempPos, Vector3.Zero);
                    }
                }
            }
            for (int x = 0; x < MissileList.Count; x++)
            {
                tempPos = MissileList[x].Bounds.Center;
                for (int i = 0; i < 4; i++)
                {
                    MissileSmokePlumeParticles.AddParticle(tempPos, Vector3.Zero);
                }
            }
        }

        /// <summary>
        /// Random point on a circle of radius 30 in the XY plane, centred 40 units up; each call
        /// seeds a new Random.
        /// </summary>
        public Vector3 RandomPointOnCircle()
        {
            Random random = new Random();
            double angle = random.NextDouble() * Math.PI * 2;
            float x = (float)Math.Cos(angle);
            float y = (float)Math.Sin(angle);
            return new Vector3(x * 30f, y * 30f + 40f, 0f);
        }

        /// <summary>
        /// Hands the current view and projection to four particle systems before base.Draw draws
        /// them.
        /// </summary>
        public void DrawParticles()
        {
            explosionParticles.SetCamera(viewMatrix, projectionMatrix);
            smokePlumeParticles.SetCamera(viewMatrix, projectionMatrix);
            MissileSmokePlumeParticles.SetCamera(viewMatrix, projectionMatrix);
            fireParticles.SetCamera(viewMatrix, projectionMatrix);
        }

        /// <summary>
        /// Updates one drone for this update. It handles lock-on, hits by bullets, missiles and the
        /// plane, the change to dead, removal, a new destination when needed, and steering and
        /// movement. The changes go to the copy passed by ref, which UpdateDrones writes back.
        /// </summary>
        private void CheckDrones(ref Drone TDrone)
        {
            LockOnRay = new Ray(xwingPosition, Direction);
            TDrone.IsLockedOn = false;
            TDrone.LockOnBounds = new BoundingSphere(TDrone.Bounds.Center, 7f);
            // Ray.Intersects returns a nullable distance. A miss gives null and null > 0 is false,
            // so only a hit at positive distance locks on. Any locked drone sets the shared
            // LockedOn.
            if (LockOnRay.Intersects(TDrone.LockOnBounds) > 0)
            {
                TDrone.IsLockedOn = true;
                TDrone.WasLockedOn = true;
                LockedOn = true;
            }

            bool OffMap = false;
            //Bullet hit?
            for (int x = 0; x < bulletList.Count; x++)
            {
                // Every bullet inside the radius-2 sphere costs one health per update it stays
                // inside.
                if (TDrone.Bounds.Contains(bulletList[x].position) == ContainmentType.Contains)
                {
                    TDrone.Health--;
                    
                }                    
            }
            
            for (int x = 0; x < MissileList.Count; x++) 
            {
                if (TDrone.Bounds.Contains(MissileList[x].Bounds.Center) == ContainmentType.Contains)
                {
                    TDrone.Health = 0;

                    MissileList.RemoveAt(x);
                }
            }
            if (!TDrone.dead)
            {
                // Flying into a live drone destroys both the plane and the drone.
                if (TDrone.Bounds.Contains(xwingPosition) == ContainmentType.Contains)
                {
                    PlaneDead = true;
                    TDrone.Health = 0;
                }
                // On death the drone explodes, gets 5 health again and aims 50 units lower, so it
                // sinks while still moving. Further hits bring it to 0, and it is then marked for
                // removal.
                if (TDrone.Health <= 0)
                {
                    Explode2.Play(GetVolume(xwingPosition, TDrone.Bounds.Center));
                    Explosions.Add(new Explosion(10, TDrone.Bounds.Center, 1));
                    TDrone.dead = true;
                    TDrone.Health = 5;
                    TDrone.DesiredPos.Y -= 50f;

                    DronesKilled++;
                }
            }

            
            if (TDrone.dead)
            {
                if (TDrone.Health <= 0)
                {
                    TDrone.Remove = true;
                }
            }
            if (!TDrone.dead)
            {
                // A live drone whose point 50 units ahead lies below the ground picks a new
                // destination.
                Vector3 Temp = (TDrone.Bounds.Center + TDrone.Direction * 50f);
                if (Temp.Y < heightData[Math.Min(terrainWidth - 1, Math.Max(0, (int)TDrone.Bounds.Center.X)), Math.Min(terrainLength - 1, Math.Max(-1 * (int)TDrone.Bounds.Center.Z, 0))])
                {
                    OffMap = true;
                }
            }
             
            // A live drone below the ground is removed outright; a dead one picks a new
            // destination and keeps falling.
            if(TDrone.Bounds.Center.Y <heightData[Math.Min(terrainWidth - 1, Math.Max(0, (int)TDrone.Bounds.Center.X)), Math.Min(terrainLength - 1, Math.Max(-1 * (int)TDrone.Bounds.Center.Z, 0))])
            {
                if (TDrone.dead == false)
                {
                    TDrone.Remove = true;
                }
                else
                {
                    OffMap = true;
                }         
                
            }
            if (!TDrone.dead)
            {
                // Reaching DesiredPos, the centre lying inside the drone's sphere, picks the next
                // destination.
                if (TDrone.Bounds.Contains(TDrone.DesiredPos) == ContainmentType.Contains)
                {
                    OffMap = true;
                }
            }
            if (OffMap)
            {
                // New destination: X from 0 to terrainLength - 1, height 10 to 39, Z from 0 down
                // to -(terrainWidth - 1); speed 0.2 to 0.6.
                Random TR = new Random();
                TDrone.DesiredPos.X = TR.Next(terrainLength);
                TDrone.DesiredPos.Y = TR.Next(30) + 10;
                TDrone.DesiredPos.Z = -TR.Next(terrainWidth);
                TDrone.speed = TR.Next(5) / 10f + 0.2f;
            }
            {
                Vector3 Temp = TDrone.DesiredPos - TDrone.Bounds.Center;
                Temp.Normalize();
                TDrone.DesiredDir = Temp;

                if (TDrone.Direction != TDrone.DesiredDir)
                {
                    // The vertical part of the heading snaps to the target at once, while the
                    // horizontal part turns 1% per update, and the result is renormalised.
                    TDrone.Direction.Y = TDrone.DesiredDir.Y;
                    TDrone.Direction = Vector3.Lerp(TDrone.Direction, TDrone.DesiredDir, 0.01f);
                }

                


                TDrone.Direction.Normalize();
                // Live drones move twice their speed per update; dead ones move at their speed.
                if (!TDrone.dead)
                {
                    TDrone.Bounds.Center += (TDrone.Direction * TDrone.speed) * 2;
                }
                else
                {
                    TDrone.Bounds.Center += (TDrone.Direction * TDrone.speed);
                }
            }
        }
        
        /// <summary>
        /// LockedOn is cleared first, so it holds only if some drone is locked this update. Removed
        /// drones explode before deletion, and at most one new drone is added per update.
        /// </summary>
        void UpdateDrones()
        {
            LockedOn = false;
            for (int x = 0; x < DroneList.Count; x++)
            {

                Drone TDrone = DroneList[x];
                CheckDrones(ref TDrone);
                DroneList[x] = TDrone;
                if(DroneList[x].Remove)
                {

                    Explode.Play(GetVolume(xwingPosition, DroneList[x].Bounds.Center), -0.2f, 0, false);
                    Explosions.Add(new Explosion(5, DroneList[x].Bounds.Center, 1));
                    DroneList.RemoveAt(x);
                    x--;
                }
            }
            if (DroneList.Count < MaxDrones)
            {
                AddDrone();
            }
        }
        /// <summary>
        /// New drones start at (200, 70, -240) with radius 2 and speed 0.1 to 0.5. DesiredPos
        /// equals the start point, so the first CheckDrones finds it reached and picks a random
        /// destination.
        /// </summary>
        private void AddDrone()
        {
            float size = 2f;
            Vector3 StartPos = new Vector3(200f, 70f, -240f);
            Drone newDrone = new Drone();
            newDrone.dead = false;
            newDrone.IsLockedOn = false;
            newDrone.WasLockedOn = false;
            newDrone.Bounds = new BoundingSphere(StartPos, size);
            newDrone.LockOnBounds = newDrone.Bounds;
            newDrone.DesiredPos = StartPos;
            newDrone.DesiredDir = Vector3.Forward;
            newDrone.Health = 5;
            newDrone.Direction = Vector3.Forward;
            newDrone.Rotation = 0.0f;
            newDrone.ExplosionAdded = false;
            Random TR = new Random();
            newDrone.speed = TR.Next(5) / 10f + 0.1f;
            DroneList.Add(newDrone);
        }
        /// <summary>
        /// Volume falls as 25 / distance, capped at 1. At 50 units it is 0.5, and anything within
        /// 25 plays at full. At distance 0 the division gives infinity and the Min returns 1.
        /// </summary>
        private float GetVolume(Vector3 One, Vector3 Two)
        {
            float dist = Vector3.Distance(One, Two);
            return Math.Min(1f, 1f / (dist / 25f));
        }

        Vector2 BombPosition;

        Vector2 F22Position;
    }
}

/*
 * Builds the whole scene in code with blank art: ground, templates for bullets, enemies, enemy
 * caps, effects and hearts, then the player with camera, grass and vacuum, plus the pause panel,
 * health bar, story, tower and spawner. Components are wired by plain field assignment, so an
 * object must exist before the line that hands it on. Moving the pause panel below the player's
 * death listener, for example, would leave that listener's panel null. Templates are flagged
 * isPrefab so only their copies take part in the running scene.
 */
using UnityEngine;
using UnityEngine.UI;

// The level as the scene would hold it, with blank art.
public class Level
{
    public GameObject player;
    public GameObject focus;
    public GameObject pointer;
    public GameObject tower;
    public GameObject spawner;
    public GameObject bulletPrefab;
    public GameObject enemyPrefab;
    public GameObject neutralBullet;
    public CharaterControl control;
    public BulletVacuum vacuum;
    public JellyEffect jelly;
    public HealthController life;
    public HealthController towerLife;
    public MeshRenderer towerGrass;
    public GrassInteract grass;
    public PausePanel pause;
    public TextDisplay story;

    public Level()
    {
        // Naming slot 8 lets LayerMask.NameToLayer("Ground") find 8, which matches the layer set
        // on the ground box.
        LayerMask.names[8] = "Ground";
        // Centred at y = -0.5 with height 1, the ground's top is at y = 0. The player box (centre
        // 1, height 2) starts standing on it.
        var ground = Box("Ground", new Vector3(0, -0.5f, 0), new Vector3(100, 1, 100));
        ground.layer = 8;

        var fire = Effect("Fire");
        var hurt = Effect("Hurt");
        var poof = Effect("Poof");

        // The bullet gets a trigger collider and a gravity-free body. The physics step neither
        // drops it nor lands it, and its overlaps raise OnTriggerEnter.
        bulletPrefab = Box("Bullet", Vector3.zero, Vector3.one * 0.5f);
        // The flag keeps the template out of activeInHierarchy, so FindObjectsOfType and the
        // physics step ignore it. Instantiate makes its copies unflagged, so those copies do run.
        bulletPrefab.isPrefab = true;
        bulletPrefab.GetComponent<Collider>().isTrigger = true;
        bulletPrefab.AddComponent<Rigidbody>().useGravity = false;
        var bullet = bulletPrefab.AddComponent<BulletControl>();
        bullet._isNeutral = false;
        // P1, P2 and the art are children of the template, so Instantiate copies them too and
        // points each copy's P1 and P2 at its own new children.
        bullet.P1 = Make("P1", Vector3.zero, bulletPrefab);
        bullet.P1.AddComponent<ParticleSystem>();
        bullet.P2 = Make("P2", Vector3.zero, bulletPrefab);
        bullet.P2.AddComponent<ParticleSystem>();
        bullet.P2.AddComponent<Rigidbody>().useGravity = false;
        bullet.PHurt = hurt;
        bullet.PFire = fire;
        Frames(Make("Art", Vector3.zero, bulletPrefab), 1);

        enemyPrefab = Box("Enemy", Vector3.zero, new Vector3(1, 2, 1));
        enemyPrefab.isPrefab = true;
        enemyPrefab.AddComponent<Rigidbody>();
        var enemyControl = enemyPrefab.AddComponent<EnemyControl>();
        enemyControl.bulletPrefab = bulletPrefab;
        // Make adds the parent's position, so the launch point sits 0.6 to the right of each
        // enemy's centre.
        enemyControl.launchPoint = Make("Launch", new Vector3(0.6f, 0, 0), enemyPrefab).transform;
        Health(enemyPrefab, false, 2);
        enemyPrefab.AddComponent<DeathListener>().prefab = poof;
        var enemyArt = Make("Art", Vector3.zero, enemyPrefab);
        enemyArt.AddComponent<EnemyAnimator>();
        Frames(enemyArt, 6);

        var cap = Make("Cap", Vector3.zero);
        cap.isPrefab = true;
        cap.AddComponent<Animator>();
        var enemyCap = cap.AddComponent<EnemyCap>();
        enemyCap.prefab = enemyPrefab;
        enemyCap.arriveSpeed = 2;

        player = Box("Player", new Vector3(0, 1, 0), new Vector3(1, 2, 1));
        focus = Make("Focus", player.transform.position);
        // The camera is a child of the focus object, so it starts at (0, 11, -10) and follows the
        // focus. The 45-degree turn about x is applied after parenting and turns it in place.
        var cameraObject = Make("Main Camera", new Vector3(0, 10, -10), focus);
        cameraObject.transform.rotation = Quaternion.AngleAxis(45, Vector3.right);
        var cam = cameraObject.AddComponent<Camera>();
        cam.orthographicSize = 8;
        // These are three 512×512 targets. Game.Status reports the sum of their draw counts.
        grass = cameraObject.AddComponent<GrassInteract>();
        grass.renderTarget = new RenderTexture(512, 512, 0);
        grass.renderTargetSwap = new RenderTexture(512, 512, 0);
        grass.heightTarget = new RenderTexture(512, 512, 0);
        grass.brushMaterial = new Material();
        grass.darkenMaterial = new Material();
        grass.brush = new Texture2D(64, 64);
        grass.brushNeg = new Texture2D(64, 64);
        grass.brushInteract = new Texture2D(64, 64);
        grass.player = player;
        var follow = cameraObject.AddComponent<PlayerCamara>();
        follow.cam = cam;
        follow.player = player;
        follow.camFocus = focus;

        pointer = Make("Pointer", Vector3.zero);
        var pausePanel = Make("Pause", Vector3.zero);
        pause = pausePanel.AddComponent<PausePanel>();
        pause.panel = Make("Panel", Vector3.zero, pausePanel);
        pause.text = Make("Text", Vector3.zero, pause.panel).AddComponent<Text>();

        // With drag 2, each physics step scales the player's velocity by 1 − 2 × the fixed time
        // step, never below zero.
        var rb = player.AddComponent<Rigidbody>();
        rb.drag = 2;
        control = player.AddComponent<CharaterControl>();
        control.cam = cam;
        control.rb = rb;
        control.grassInteract = grass;
        control.particle = Make("Particle", Vector3.zero, player).AddComponent<ParticleSystem>();
        control.rayParticle = Make("Ray", Vector3.zero, player).AddComponent<ParticleSystem>();
        control.shootParticle = Make("Shoot", Vector3.zero, player).AddComponent<ParticleSystem>();
        jelly = Make("Jelly", Vector3.zero, player).AddComponent<JellyEffect>();
        control.jelly = jelly;
        vacuum = player.AddComponent<BulletVacuum>();
        vacuum.targetPointer = pointer.AddComponent<targetPointer>();
        vacuum.attractSpeed = 5;
        control.bv = vacuum;
        player.AddComponent<AudioSource>();
        life = Health(player, true, 5);
        var death = player.AddComponent<DeathListener>();
        // Unlike the enemy's listener, the player's has autoKill off and is handed the pause
        // panel, so the panel must already exist.
        death.autoKill = false;
        death.panel = pause;
        death.prefab = poof;

        // A live copy of the bullet template is placed at (0, 0.25, 4). The neutral flag is set on
        // this copy only, so later bullets from the template stay non-neutral.
        neutralBullet = Object.Instantiate(bulletPrefab, new Vector3(0, 0.25f, 4), Quaternion.identity);
        neutralBullet.GetComponent<BulletControl>()._isNeutral = true;

        var heart = Make("Heart", Vector3.zero);
        heart.isPrefab = true;
        // The heart template starts full. Game.Status counts active hearts whose Animator has
        // isFull set.
        heart.AddComponent<Animator>().SetBool(Animator.StringToHash("isFull"), true);
        heart.AddComponent<HeartControl>();
        var bar = Make("Health Bar", Vector3.zero).AddComponent<HealthBarControl>();
        bar.healthController = life;
        bar.heartPrefab = heart;

        var storyObject = Make("Story", Vector3.zero);
        storyObject.AddComponent<AudioSource>();
        story = storyObject.AddComponent<TextDisplay>();
        story.text = "Water is stolen.//Catch their shots.//Bring the tower down!";
        story.textShow = Make("Text", Vector3.zero, storyObject).AddComponent<Text>();
        story.nextSign = Make("Next", Vector3.zero, storyObject);
        story.nextSign.AddComponent<UpDownShake>();
        story.charaterShow = Make("Character", Vector3.zero, storyObject);
        story.panelAnimator = storyObject.AddComponent<Animator>();

        // The tower's bottom is at y = 0 like the player's. It is kinematic, so the physics step
        // never moves it.
        tower = Box("Tower", new Vector3(0, 2, 12), new Vector3(2, 4, 2));
        tower.AddComponent<Rigidbody>().isKinematic = true;
        towerLife = Health(tower, false, 3);
        towerGrass = Make("Grass", Vector3.zero, tower).AddComponent<MeshRenderer>();
        var towerBehavior = tower.AddComponent<TowerBehavior>();
        towerBehavior.gr = towerGrass;
        towerBehavior.txt = story;

        spawner = Make("Spawner", new Vector3(20, 0, 0));
        var spawn = spawner.AddComponent<EnemySpawn>();
        spawn.playerTransform = player.transform;
        spawn.spawnPrefab = cap;
        Frames(Make("Art", Vector3.zero, spawner), 4);
    }

    static GameObject Make(string name, Vector3 position, GameObject parent = null)
    {
        var made = new GameObject(name);
        // The position is an offset from the parent's current world position. A destroyed or null
        // parent counts as none through the Object-to-bool conversion.
        made.transform.position = position + (parent ? parent.transform.position : Vector3.zero);
        // Parenting after positioning keeps the object where it was put, since SetParent moves
        // nothing.
        made.transform.SetParent(parent ? parent.transform : null);
        return made;
    }

    static GameObject Box(string name, Vector3 position, Vector3 size)
    {
        var box = Make(name, position);
        box.AddComponent<BoxCollider>().size = size;
        return box;
    }

    static GameObject Effect(string name)
    {
        var effect = Make(name, Vector3.zero);
        effect.isPrefab = true;
        effect.AddComponent<ParticleSystem>().Play();
        return effect;
    }

    static HealthController Health(GameObject owner, bool isPlayerSide, int lives)
    {
        var health = owner.AddComponent<HealthController>();
        health.isPlayerSide = isPlayerSide;
        health.maxLife = lives;
        health.life = lives;
        return health;
    }

    static void Frames(GameObject art, int frames)
    {
        art.AddComponent<MeshRenderer>();
        art.AddComponent<FrameAnimation>().framesTotal = frames;
    }
}

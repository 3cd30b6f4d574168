/*
 * Loads "3_Game" and plays the round through simulated keys, mouse axes and frames, checking
 * walking and looking, furniture grabbing, the breaker that cuts the power, hole spawning and
 * filling, the monster, the TV, pausing and ambient sound. Controller and Player are looked up on
 * each access, so they refer to the objects of the scene just loaded. Some tests seed Random so
 * that hole placement repeats between runs. The timings in the asserts follow the scene's timers;
 * for example, the breaker trips between 29.5 and 30.5 seconds and the first hole appears between
 * 4.8 and 5 seconds.
 */
using System.Linq;
using EZCameraShake;
using HighlightingSystem;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

// Jobs 10 to 18 and 20: the round in "3_Game".
public class RoundTests : Play
{
    /// <summary>
    /// Searched by type on every access, so after a reload it returns the new scene's instance.
    /// </summary>
    static gamecontrolleur Controller { get { return Find<gamecontrolleur>(); } }
    static sc_playermovement Player { get { return Find<sc_playermovement>(); } }

    [Fact]
    public void TheSavedKeysMoveJumpAndDash()
    {
        Load("3_Game");
        Transform body = Player.transform;

        // maxSpeed 9 reached in 3 s: 1.5 m after the first second.
        Input.Press(KeyCode.W);
        // Acceleration is 9 / 3 = 3 per second squared, so after one second z is 0.5 × 3 × 1² =
        // 1.5.
        Engine.Run(1);
        Assert.InRange(body.position.z, 1.4f, 1.6f);
        Engine.Run(2.5f);
        float z = body.position.z;
        Engine.Run(0.5f);
        // By 3.5 s the speed is capped at 9, so half a second covers 4.5.
        Assert.InRange(body.position.z - z, 4.4f, 4.6f);

        // A dash adds about dashDistance, and not again before the cooldown.
        z = body.position.z;
        Tap(KeyCode.LeftShift);
        Engine.Run(1);
        // With W still held, the first dash adds about 4.5 to 6 on top of the 9 walked in that
        // second, while the second dash gives only the plain 9 to 9.5 because its cooldown has not
        // run out.
        Assert.InRange(body.position.z - z, 13.5f, 15);
        z = body.position.z;
        Tap(KeyCode.LeftShift);
        Engine.Run(1);
        Assert.InRange(body.position.z - z, 9, 9.5f);

        Input.Release(KeyCode.W);
        Engine.Frame(1f / 60);
        z = body.position.z;
        Engine.Run(0.5f);
        // Releasing W stops the body within a frame: z stays the same to two decimals over the
        // next half second.
        Assert.Equal(z, body.position.z, 2);

        Tap(KeyCode.Space);
        Engine.Run(0.5f);
        // Half a second after the jump the body is above 2.5, and by two seconds it rests at
        // height 1 again.
        Assert.True(body.position.y > 2.5f);
        Engine.Run(1.5f);
        Assert.Equal(1f, body.position.y, 3);

        // While paused the held W moves nothing, and after Resume the same held key moves the body
        // again.
        Player.Pause();
        Input.Press(KeyCode.W);
        Engine.Run(0.5f);
        Assert.Equal(z, body.position.z, 2);
        Player.Resume();
        Engine.Run(0.5f);
        Assert.True(body.position.z > z);
    }

    [Fact]
    public void TheMouseTurnsTheBodyAndPitchesTheCamera()
    {
        Load("3_Game");
        Transform body = Player.transform;
        Transform camera = Player.GetComponentInChildren<Camera>().transform;

        // Sens 10 / 5: two degrees a frame for one unit of axis.
        Input.SetAxis("Mouse X", 1);
        Engine.Frame(1f / 60);
        Assert.Equal(2f, body.eulerAngles.y, 3);
        Input.SetAxis("Mouse X", 0);
        Input.SetAxis("Mouse Y", 1);
        Engine.Frame(1f / 60);
        // Mouse Y of 1 pitches the camera up, which reads as 358 on the 0 to 360 scale.
        Assert.Equal(358f, camera.localEulerAngles.x, 3);
        Engine.Run(1);
        // A further second at 2 degrees a frame would add 120 degrees, yet the angle stops at 300,
        // 60 degrees up, so the pitch is clamped there.
        Assert.Equal(300f, camera.localEulerAngles.x, 3);

        Input.SetAxis("Mouse Y", -1);
        camera.GetComponent<Sc_MouseLook>().Pause();
        Engine.Run(0.5f);
        Assert.Equal(300f, camera.localEulerAngles.x, 3);
        camera.GetComponent<Sc_MouseLook>().Resume();
        Engine.Frame(1f / 60);
        // Paused, the opposite axis leaves the pitch at the clamp; one frame after Resume it moves
        // 2 degrees down to 302.
        Assert.Equal(302f, camera.localEulerAngles.x, 3);
    }

    [Fact]
    public void FurnitureIsHighlightedGrabbedSlidAndReleased()
    {
        Load("3_Game");
        GameObject armoire = Named("Armoire");
        var highlighter = armoire.GetComponent<Highlighter>();
        var source = armoire.GetComponent<AudioSource>();
        var shaker = Player.GetComponentInChildren<CameraShaker>();
        // Before any click the armoire already shows a constant hover highlight, and a FixedJoint
        // holds it in place.
        Assert.True(highlighter.constant);
        Assert.Equal(Player.hightLightHover, highlighter.constantColor);
        Assert.NotNull(armoire.GetComponent<FixedJoint>());

        Input.Press(KeyCode.Mouse0);
        Input.Press(KeyCode.W);
        // Holding Fire1 while walking forward grabs the piece: the highlight turns to the catch
        // colour, mouse look turns off, the joint is removed and the piece stays about 1.5 ahead
        // of the player, with its sound playing and one camera shake running.
        Engine.Run(1.5f);
        Assert.Equal(Player.hightLightCatch, highlighter.constantColor);
        Assert.False(Player.GetComponent<Sc_MouseLook>().enabled);
        Assert.Null(armoire.GetComponent<FixedJoint>());
        Assert.InRange(armoire.transform.position.z - Player.transform.position.z, 1.45f, 1.55f);
        Assert.True(armoire.transform.position.z > 2.5f);
        Assert.True(source.isPlaying);
        Assert.Single(shaker.Shakes);

        Input.Release(KeyCode.W);
        Input.Release(KeyCode.Mouse0);
        Engine.Frame(1f / 60);
        // Letting go turns mouse look back on and starts fading the shake; within 0.6 s the sound
        // stops with its volume back at 1, the joint returns, and the piece then stays still.
        Assert.True(Player.GetComponent<Sc_MouseLook>().enabled);
        Assert.True(shaker.Shakes[0].FadingOut);
        Engine.Run(0.6f);
        Assert.False(source.isPlaying);
        Assert.Equal(1f, source.volume);
        Assert.NotNull(armoire.GetComponent<FixedJoint>());
        float z = armoire.transform.position.z;
        Engine.Run(0.5f);
        Assert.Equal(z, armoire.transform.position.z);

        // Sliding the ray from the held piece onto another keeps the held one, which is released.
        var commode = Named("Commode").GetComponent<Meuble_amovible>();
        // The commode sits level with the armoire and 1.2 to its left, with the player 1.5 behind,
        // so walking left sweeps the ray from the held armoire onto the commode.
        commode.transform.position = new Vector3(-1.2f, 1, z);
        Player.transform.position = new Vector3(0, 1, z - 1.5f);
        Engine.Frame(1f / 60);
        Input.Press(KeyCode.Mouse0);
        Input.Press(KeyCode.A);
        Engine.Run(1);
        Assert.True(armoire.GetComponent<Meuble_amovible>().m_isMoving);
        Assert.False(commode.GetComponent<Highlighter>().constant);
        Input.Release(KeyCode.A);
        Input.Release(KeyCode.Mouse0);
        Engine.Frame(1f / 60);
        Assert.False(armoire.GetComponent<Meuble_amovible>().m_isMoving);
        Assert.False(highlighter.constant);

        // Each piece slides on its own axis only.
        Vector3 before = commode.transform.position;
        commode.MoveObject(new Vector3(60, 0, 60));
        // Asked to move 60 on each axis, this piece moves exactly 1 on x and leaves z unchanged.
        Assert.Equal(before.x + 1, commode.transform.position.x, 3);
        Assert.Equal(before.z, commode.transform.position.z);
    }

    [Fact]
    public void TheFuseBoxTripsAndIsSwitchedBack()
    {
        Load("3_Game");
        var breaker = Controller.m_disjoncteur;
        Engine.Run(29.5f);
        Assert.True(breaker.isON);
        Engine.Run(1);
        Assert.False(breaker.isON);
        // On tripping, the house lights go out while the player and exterior lights come on, the
        // two post-process objects swap, the message and light text show, and the box flashes.
        Assert.All(breaker.houseLight, l => Assert.False(l.enabled));
        Assert.True(breaker.lightPlayer.enabled && breaker.lightExterior.enabled);
        Assert.True(breaker.m_postProcessOFF.activeSelf);
        Assert.False(breaker.m_postProcessON.activeSelf);
        Assert.True(breaker.m_message.m_isActive);
        Assert.True(breaker.lightText.GetComponent<TMPro.TextMeshProUGUI>().enabled);
        Assert.True(breaker.GetComponent<Highlighter>().flashing);

        // A yaw of -90 aims the player at the fuse box, so the tap turns it back on and every
        // effect of the trip is reversed.
        Player.transform.rotation = Quaternion.Euler(0, -90, 0);
        Engine.Run(0.1f);
        Tap(KeyCode.Mouse0);
        Assert.True(breaker.isON);
        Assert.All(breaker.houseLight, l => Assert.True(l.enabled));
        Assert.False(breaker.lightPlayer.enabled || breaker.lightExterior.enabled);
        Assert.True(breaker.m_postProcessON.activeSelf);
        Assert.False(breaker.m_message.m_isActive);
        Assert.False(breaker.GetComponent<Highlighter>().flashing);

        // Hidden while typing and shown again, the message is typed once, not over the old one.
        breaker.m_message.ShowText();
        Engine.Run(0.2f);
        breaker.m_message.HideText();
        breaker.m_message.ShowText();
        Engine.Run(1);
        Assert.Equal("The power is off.", breaker.m_message.m_txt.text);
    }

    [Fact]
    public void HolesOpenOutOfTheRoomOfThePlayerOnFreeBreakPoints()
    {
        // Seed 1 fixes which break points are chosen, so the room check gives the same result on
        // every run.
        Random.InitState(1);
        Load("3_Game");
        Engine.Run(4.8f);
        Assert.Empty(Holes());
        Assert.False(Controller.holeText.GetComponent<TMPro.TextMeshProUGUI>().enabled);
        Engine.Run(0.2f);
        Hole_In_The_Wall first = Assert.Single(Holes());
        // The hole's parent's parent is its room, which must not be Cuisine, the player's room.
        Assert.NotEqual("Cuisine", first.transform.parent.parent.name);
        Assert.Single(Player.GetComponentInChildren<CameraShaker>().Shakes);
        Assert.True(Controller.holeText.GetComponent<TMPro.TextMeshProUGUI>().enabled);
        Engine.Run(0.2f);
        Assert.True(Controller.m_message.m_isActive);
        // The first hole's fill timer starts at the maximum, 50.
        Assert.Equal(50f, first.m_TimerHole);

        // Within 46 more seconds four holes exist, each on its own break point with one camera
        // shake apiece, and no room has a free break point left.
        Until(() => Holes().Length == 4, 46);
        Assert.Equal(4, Holes().Select(h => h.transform.parent).Distinct().Count());
        Assert.Equal(4, Player.GetComponentInChildren<CameraShaker>().Shakes.Count);
        Assert.All(Controller.m_rooms, r => Assert.Empty(r.breakPointAvailable));
    }

    static Hole_In_The_Wall[] Holes()
    {
        return (Hole_In_The_Wall[])Object.FindObjectsOfType(typeof(Hole_In_The_Wall));
    }

    [Fact]
    public void FillingEveryHoleWinsTheRound()
    {
        // Seed 2 fixes where each of the four holes appears.
        Random.InitState(2);
        Load("3_Game");
        gamecontrolleur controller = Controller;
        for (int filled = 0; filled < 4; filled++)
        {
            // Each pass waits for the next single hole, so only one hole is open while the last
            // one is being filled.
            Until(() => Holes().Length == 1, 16);
            Hole_In_The_Wall hole = Holes()[0];
            var filledMesh = hole.m_HoleFilledMesh;
            // The first hole gets the maximum, and each filled hole takes delta, (50 - 25) / 4, off.
            Assert.Equal(50 - 6.25f * filled, hole.m_TimerHole, 3);
            Push(hole.transform.position);
            // The count drops between 1.9 and 2.1 s after the piece touches the hole; the hole
            // then has the filled mesh, the Wall material and a disabled collider. For example, on
            // the second pass the timer is 50 - 6.25 = 43.75.
            Engine.Run(1.9f);
            Assert.Equal(4 - filled, controller.holeLeft);
            Engine.Run(0.2f);
            Assert.Equal(3 - filled, controller.holeLeft);
            Assert.Same(filledMesh, hole.GetComponent<MeshFilter>().mesh);
            Assert.Equal("Wall", hole.GetComponent<MeshRenderer>().sharedMaterial.name);
            Assert.False(hole.GetComponent<Collider>().enabled);
        }

        // After the fourth fill the controller's sound plays, no music-tagged object remains and
        // the power is on; the scene changes to "5_End_Alive" between 4.8 and 5.1 s later.
        Engine.Frame(1f / 60);
        Assert.True(controller.GetComponent<AudioSource>().isPlaying);
        Assert.Empty(GameObject.FindGameObjectsWithTag("music"));
        Assert.True(controller.m_disjoncteur.isON);
        Engine.Run(4.8f);
        Assert.Equal("3_Game", Active);
        Engine.Run(0.3f);
        Assert.Equal("5_End_Alive", Active);
    }

    // Stands behind the nearest piece whose line crosses the hole, faces the hole and pushes the
    // piece with Fire1 and the saved forward key until it touches the hole.
    static void Push(Vector3 hole)
    {
        // Keeps pieces whose sliding line passes within 0.1 of the hole (equal z for pieces on the
        // x axis, otherwise equal x) and picks the nearest.
        Meuble_amovible piece = ((Meuble_amovible[])Object.FindObjectsOfType(typeof(Meuble_amovible)))
            .Where(m => System.Math.Abs(m.IsOnTheXaxis ? m.transform.position.z - hole.z : m.transform.position.x - hole.x) < 0.1f)
            .OrderBy(m => (m.transform.position - hole).magnitude).First();
        Vector3 line = piece.IsOnTheXaxis ? new Vector3(hole.x - piece.transform.position.x, 0, 0) : new Vector3(0, 0, hole.z - piece.transform.position.z);
        // The player stands 1.5 behind the piece on that line and faces along it, so walking
        // forward pushes the piece toward the hole.
        Player.transform.position = piece.transform.position - line.normalized * 1.5f;
        Player.transform.rotation = Quaternion.LookRotation(line);
        Engine.Frame(1f / 60);
        Input.Press(KeyCode.Mouse0);
        Input.Press(KeyCode.W);
        // Pushes for up to 3 s until the piece reports a collision.
        Until(() => piece.isCollide, 3);
        Input.Release(KeyCode.W);
        Input.Release(KeyCode.Mouse0);
    }

    [Fact]
    public void FurniturePulledOffAHoleRestartsItsFillTimer()
    {
        Load("3_Game");
        Transform armoire = Named("Armoire").transform;
        Until(() => Holes().Length == 1, 5.5f);
        Vector3 hole = Holes()[0].transform.position;
        // Half a second away from the hole restarts the fill timer: once the piece is back, 1.5 s
        // is not enough to fill the hole, but 2.1 s is.
        armoire.position = hole;
        Engine.Run(1.5f);
        armoire.position = new Vector3(0, 1, 30);
        Engine.Run(0.5f);
        armoire.position = hole;
        Engine.Run(1.5f);
        Assert.Equal(4, Controller.holeLeft);
        Engine.Run(0.6f);
        Assert.Equal(3, Controller.holeLeft);
    }

    [Fact]
    public void AnOpenHoleBringsTheMonsterThatCatchesThePlayer()
    {
        Load("3_Game");
        gamecontrolleur controller = Controller;
        var agent = controller.m_monster.GetComponent<NavMeshAgent>();
        // With nothing filled, by 55.2 s the round cannot be won, the power is off and the
        // monster's agent is on, with the monster waiting at z -12.
        Engine.Run(55.2f);
        Assert.True(controller.CantWin);
        Assert.False(controller.m_disjoncteur.isON);
        Assert.True(agent.enabled);
        Assert.Equal(-12f, controller.m_monster.position.z, 3);
        // The monster stays at -12 until about 59.8 s and has come forward by 60.3 s.
        Engine.Run(4.6f);
        Assert.Equal(-12f, controller.m_monster.position.z, 3);
        Engine.Run(0.5f);
        Assert.True(controller.m_monster.position.z > -11);

        Transform body = Player.transform;
        // The scene does not change when the agent stops; the death scene follows within 3 s, with
        // the player turned to a yaw between 150 and 210.
        Until(() => agent.isStopped, 4);
        Assert.Equal("3_Game", Active);
        Until(() => Active == "4_End_Death", 3);
        Assert.InRange(body.eulerAngles.y, 150, 210);
    }

    [Fact]
    public void SeeingTheMonsterBeforeItMovesLosesAndTheCorridorIsSafe()
    {
        Load("3_Game");
        Engine.Run(50);
        // Ten seconds at z 10 leave the round winnable and the monster's agent off.
        Player.transform.position = new Vector3(0, 1, 10);
        Engine.Run(10);
        Assert.False(Controller.CantWin);
        Assert.False(Controller.m_monster.GetComponent<NavMeshAgent>().enabled);

        Player.transform.position = new Vector3(0, 1, 0);
        Engine.Frame(1f / 60);
        // One frame at z 0 is enough to make the round unwinnable, and facing 180 at z -8 then
        // ends in the death scene within 0.1 s.
        Assert.True(Controller.CantWin);
        Player.transform.position = new Vector3(0, 1, -8);
        Player.transform.rotation = Quaternion.Euler(0, 180, 0);
        Engine.Run(0.1f);
        Assert.Equal("4_End_Death", Active);
    }

    [Fact]
    public void TheTvNoiseStartsWithThePowerOnAndStopsWithIt()
    {
        Load("3_Game");
        var tv = Controller.neigeTV;
        // The TV noise is off at 14.8 s and comes on with its sound within the next 7.4 s; one
        // frame after the breaker trips, both are off.
        Engine.Run(14.8f);
        Assert.False(tv.neige.activeSelf);
        Until(() => tv.neige.activeSelf, 7.4f);
        Assert.True(tv.GetComponent<AudioSource>().isPlaying);
        Until(() => !Controller.m_disjoncteur.isON, 16);
        Engine.Frame(1f / 60);
        Assert.False(tv.neige.activeSelf);
        Assert.False(tv.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void EscapePausesTheRound()
    {
        Load("3_Game", 1);
        gamecontrolleur controller = Controller;
        Tap(KeyCode.Escape);
        Assert.True(OptionsMenu.isActive);
        // Escape opens the options menu and sets time scale to 0, so for two seconds neither the
        // hole countdown nor the breaker timer changes.
        Assert.Equal(0f, Time.timeScale);
        float spawn = controller.timerDestruction, breaker = controller.m_disjoncteur.timer;
        Engine.Run(2);
        Assert.Equal(spawn, controller.timerDestruction);
        Assert.Equal(breaker, controller.m_disjoncteur.timer);

        Tap(KeyCode.Tab);
        Assert.False(OptionsMenu.isActive);
        Engine.Run(1);
        // After Tab closes the menu, one second moves the countdown down and the breaker timer up
        // by more than 0.9 each.
        Assert.True(controller.timerDestruction < spawn - 0.9f);
        Assert.True(controller.m_disjoncteur.timer > breaker + 0.9f);
    }

    [Fact]
    public void AmbientSoundsPlayAtRandomUntilTheRoundEnds()
    {
        Load("3_Game");
        var ambient = Find<PlayRandomSound>();
        var source = ambient.GetComponent<AudioSource>();
        // The source is silent at 3.9 s and starts one of its clips within 4.2 s more; it stops
        // within 3.1 s, and another sound starts within 11.1 s.
        Engine.Run(3.9f);
        Assert.False(source.isPlaying);
        Until(() => source.isPlaying, 4.2f);
        Assert.Contains(source.clip, ambient.m_clips);
        Until(() => !source.isPlaying, 3.1f);
        Until(() => source.isPlaying, 11.1f);

        // After CantLoose is set and 12 s pass, 900 frames (15 s) stay silent.
        Controller.CantLoose = true;
        Engine.Run(12);
        for (int frame = 0; frame < 900; frame++)
        {
            Engine.Frame(1f / 60);
            Assert.False(source.isPlaying);
        }
    }
}

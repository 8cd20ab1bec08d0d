/*
 * Runs the player as separate Mono processes and checks LAN play between them. Each process is
 * driven through standard input and read through its output. Copy starts a process, sends it
 * commands and polls its screen dump: Look asks for one dump, and Until repeats Look until some
 * text turns up. WithTwoCopies gives each copy its own data directory. It starts A in a fresh
 * network namespace and only then starts B inside A's namespace, so B has to wait until A is
 * running. The slow-peer test replaces B with bash scripts that send messages built by the game's
 * own serializer, and one test runs the game inside the test process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Text.RegularExpressions;
using Xunit;

// LAN play between two player processes, in a network namespace of their own with only loopback
// (unshare -n, as root): there Mono resolves the host name to 127.0.0.1 and the room search stays on
// 127.0.0.x (outside, Mono gives it the machine's interface addresses; the player then refuses net play).
// At --timescale 5 (at 10, one run lost its first deal, which comes 1 game-second after the round starts).
public class NetPlayTests
{
    /// <summary>
    /// Owns one player process. Commands go in through standard input, and everything the process
    /// writes to standard output and standard error is gathered, under a lock, into one growing
    /// text that Look and Until search.
    /// </summary>
    sealed class Copy : IDisposable
    {
        readonly Process process;
        readonly StringBuilder output = new StringBuilder();
        /// <summary>
        /// Path of the save file under the data directory that PR_DATA_PATH hands to the process;
        /// the tests read it with SerializeHelper after a game.
        /// </summary>
        public readonly string Save;

        public Copy(string dir, Copy room = null)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Player.exe");
            // Without a room, the copy gets its own network namespace, with loopback brought up
            // before mono starts, and exec keeps the process id for mono. With a room, nsenter
            // joins the room's namespace through that id, which is why the room's process must
            // already be running.
            ProcessStartInfo start = room == null
                ? new ProcessStartInfo("unshare", "-n sh -c \"ip link set lo up && exec mono '" + exe + "' --timescale 5\"")
                : new ProcessStartInfo("nsenter", "-t " + room.process.Id + " -n mono '" + exe + "' --timescale 5");
            start.UseShellExecute = false;
            start.RedirectStandardInput = start.RedirectStandardOutput = start.RedirectStandardError = true;
            start.StandardOutputEncoding = Encoding.UTF8;
            start.EnvironmentVariables["PR_DATA_PATH"] = Path.Combine(dir, "data");
            Save = Path.Combine(dir, "data", "save");
            process = Process.Start(start);
            process.StandardInput.AutoFlush = true;
            process.OutputDataReceived += (s, e) => { lock (output) output.Append(e.Data + "\n"); };
            process.ErrorDataReceived += (s, e) => { lock (output) output.Append("err: " + e.Data + "\n"); };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            // Walks each new copy to the online menu: six seconds for the intro, a click through
            // the start screen, then after three more seconds the Online button.
            Send("wait 6", "click Interface", "wait 3", "click Online");
        }

        string Text { get { lock (output) return output.ToString(); } }

        /// <summary>
        /// Commands are separated by newlines, and AutoFlush makes each Send reach the process at
        /// once.
        /// </summary>
        public void Send(params string[] lines) => process.StandardInput.Write(string.Join("\n", lines) + "\n");

        // A shell in this copy's namespace, reading lines from its standard input.
        public Process Bash(string script)
        {
            ProcessStartInfo start = new ProcessStartInfo("nsenter", "-t " + process.Id + " -n bash -c \"" + script + "\"");
            start.UseShellExecute = false;
            start.RedirectStandardInput = true;
            Process bash = Process.Start(start);
            bash.StandardInput.AutoFlush = true;
            return bash;
        }

        public string Look()
        {
            // Only output written after this point counts, so an older screen dump can't answer
            // this look.
            int from = Text.Length;
            Send("look");
            // Gives up after 15 seconds, or as soon as the process has exited, and then throws
            // with all the output so far.
            for (Stopwatch clock = Stopwatch.StartNew(); clock.Elapsed.TotalSeconds < 15 && !process.HasExited; Thread.Sleep(20))
            {
                string seen = Text.Substring(from);
                // A dump counts as complete once a line starting with press: appears, either at
                // the very start of the new text or after a newline.
                if (seen.Contains("\npress:") || seen.StartsWith("press:")) return seen;
            }
            throw new TimeoutException("no answer to look:\n" + Text);
        }

        public string Until(string sought, double seconds = 20)
        {
            string screen = "";
            // Each try is a fresh Look, 200 ms apart, and the last screen seen goes into the
            // timeout message. A single Look can itself wait up to 15 s, so the whole wait can run
            // past the given seconds.
            for (Stopwatch clock = Stopwatch.StartNew(); clock.Elapsed.TotalSeconds < seconds; Thread.Sleep(200))
                if ((screen = Look()).Contains(sought)) return screen;
            throw new TimeoutException("never showed " + sought + ":\n" + screen);
        }

        public void Dispose()
        {
            // Kill throws InvalidOperationException when the process has already exited; that case
            // is ignored and the wait still follows.
            try { process.Kill(); } catch (InvalidOperationException) { }
            process.WaitForExit(5000);
        }
    }

    static void WithTwoCopies(Action<Copy, Copy> play)
    {
        // A fresh directory under the temp path for every run, so the copies' data directories and
        // saves never mix with another run's.
        string dir = Path.Combine(Path.GetTempPath(), "pr-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        try
        {
            using (Copy a = new Copy(Path.Combine(dir, "a")))
            {
                a.Until("CreateRoom ("); // A's mono runs: its namespace is made, B can enter it
                using (Copy b = new Copy(Path.Combine(dir, "b"), a))
                {
                    // B has reached the online menu as well before play runs; the nested using
                    // ends B before A.
                    b.Until("JoinRoom (");
                    play(a, b);
                }
            }
        }
        finally
        {
            // A failure to delete with IOException is ignored.
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }
    }

    // A waits for a room: the address it shows must be loopback before B searches its /24.
    static void OpenRoom(Copy a)
    {
        a.Send("click CreateRoom");
        string screen = a.Until("等待连接中");
        Assert.True(screen.Contains("# 127.0.0.1\n"), "net play needs the host name to resolve to 127.x.x.x; A shows:\n" + screen);
    }

    /// <summary>
    /// Reads the signed number after the player's Root/HP: in a screen dump, or an empty string
    /// when there is none; for example "Player1Root/HP: -5" gives "-5".
    /// </summary>
    static string Hp(string screen, string player) => Regex.Match(screen, player + "Root/HP: (-?\\d+)").Groups[1].Value;

    // The messages, as the game's own serializer writes them, one after the other in a file.
    static string Written(string dir, params NetData[] messages)
    {
        string file = Path.Combine(dir, Guid.NewGuid().ToString("N"));
        // Each message is serialized on its own and the bytes are appended in order, so one file
        // can carry two messages for a single write.
        File.WriteAllBytes(file, messages.SelectMany(SerializeHelper.Serialize).ToArray());
        return file;
    }

    /// <summary>
    /// Reads the copy's save straight from its data directory, as the game wrote it.
    /// </summary>
    static SaveData Save(Copy copy) => (SaveData)SerializeHelper.DeSerialize(File.ReadAllBytes(copy.Save));

    [Fact]
    public void TwoCopiesPlayANetGameToTheStatistics()
    {
        WithTwoCopies((a, b) =>
        {
            OpenRoom(a);
            b.Send("click JoinRoom");
            // B's join output names the host it found.
            Assert.Contains("找到主机。。。127.0.0.1", b.Until("online"));
            Assert.Contains("已连接至客户端", a.Until("online"));
            Copy[] copies = { a, b };
            foreach (Copy c in copies) // the rapier (attack +10) keeps the game short
                c.Send("click Weapon" + Regex.Match(c.Until("WeaponImage: rapier"), "Weapon(\\d)/WeaponImage: rapier").Groups[1].Value, "click WeaponOK");
            // A card dealt to a player shows under PaiDown on its own screen and under PaiUp on
            // the other's.
            string dealt = "PaiDown/Pai1/pai_(\\d+)", hidden = "PaiUp/Pai1/pai_(\\d+)";
            string[] firsts = { a.Until("PaiDown/Pai1/"), b.Until("PaiDown/Pai1/") };
            // Each side's own first card has the same number as the hidden first card on the other
            // screen, so both copies hold one deal.
            Assert.Equal(Regex.Match(firsts[0], dealt).Groups[1].Value, Regex.Match(firsts[1], hidden).Groups[1].Value);
            Assert.Equal(Regex.Match(firsts[1], dealt).Groups[1].Value, Regex.Match(firsts[0], hidden).Groups[1].Value);
            // Neither screen has a Face object under PaiUp/Pai1, so the other side's first card
            // stays covered.
            Assert.False(Regex.IsMatch(string.Join("", firsts), "PaiUp/Pai1/\\S+/Face"), "the other's first card is face up");
            string[] screens = { "", "" };
            // Polls both copies until each screen shows InterText, and fails after 75 seconds with
            // both screens in the message.
            for (Stopwatch clock = Stopwatch.StartNew(); !screens.All(s => s.Contains("InterText")); Thread.Sleep(100))
            {
                Assert.True(clock.Elapsed.TotalSeconds < 75, "no end of game:\n" + screens[0] + screens[1]);
                for (int i = 0; i < 2; i++)
                {
                    screens[i] = copies[i].Look();
                    // A copy gets a move only when its dump shows NoPai with that text; otherwise
                    // it is just looked at again on the next pass.
                    if (!screens[i].Contains("NoPai (400")) continue;
                    int score = int.Parse(Regex.Match(screens[i], "Player1Root/ScoreText: <color=\\w+>(\\d+)/").Groups[1].Value);
                    // Draws while its own score is under 15 and stands from 15 up: a score of 14
                    // sends Want, and 15 sends NoPai.
                    copies[i].Send(score < 15 ? "click Want" : "click NoPai");
                }
            }
            // Both copies must reach the screen with that line before the HPs and saves are
            // compared.
            screens = new[] { a.Until("败场：<color=red>"), b.Until("败场：<color=red>") };
            // Each side shows itself as Player1, so A's Player1 HP equals B's Player2 HP, and the
            // other way round.
            Assert.Equal(Hp(screens[0], "Player1"), Hp(screens[1], "Player2"));
            Assert.Equal(Hp(screens[0], "Player2"), Hp(screens[1], "Player1"));
            // The winner is read from A's save, and the other three counters must agree with it:
            // one win and one loss across the two saves.
            bool aWon = Save(a).net_win_num == 1;
            Assert.Equal(aWon ? 0 : 1, Save(a).net_lose_num);
            Assert.Equal(aWon ? 0 : 1, Save(b).net_win_num);
            Assert.Equal(aWon ? 1 : 0, Save(b).net_lose_num);
            // The loser sees itself as Player1, so the Player1 HP on its own screen must be 0 or
            // less.
            Assert.True(int.Parse(Hp(screens[aWon ? 1 : 0], "Player1")) <= 0, "the loser's HP is not 0");
            Assert.Contains(aWon ? "本次对决胜利" : "本次对决失败", screens[0]);
            Assert.Contains(aWon ? "本次对决失败" : "本次对决胜利", screens[1]);

            // Both copies come back to the online menu, and a search that B begins again can still
            // be cancelled.
            a.Send("click Statistics");
            a.Until("Online (");
            b.Until("Online (");
            b.Send("click Online", "click JoinRoom");
            b.Until("开始搜索房间");
            b.Send("click CancelSearch"); // after a game too
            b.Until("JoinRoom (");
        });
    }

    // A peer made of bash in A's namespace: it searches and then takes its time to connect, sends two
    // messages in one write, and leaves; then, in a second game, it chooses its weapon after A.
    [Fact]
    public void ARoomServesASlowPeerTwoMessagesAtOnceItsLeavingAndASecondGame()
    {
        string dir = Path.Combine(Path.GetTempPath(), "pr-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        // The peer's info message, under the name peer.
        NetData info = new NetData(NetEnum.info, new PlayerInfoNetData("peer", 100));
        // A weapon message carrying the rapier's index from GetWeaponDic, sent with index 1.
        NetData weapon = new NetData(NetEnum.active, "weapon:" + WeaponData.GetWeaponDic()[WeaponEnum.rapier]) { index = 1 };
        try
        {
            using (Copy a = new Copy(Path.Combine(dir, "a")))
            {
                a.Until("CreateRoom (");
                // Opens A's room and connects a bash peer to it. Returns the peer once A has asked
                // for player data and has had two more seconds.
                Func<Process> connect = () =>
                {
                    OpenRoom(a);
                    // The connection request goes out to UDP port 2333 as the content of one file
                    // written in one go.
                    a.Bash("cat " + Written(dir, new NetData(NetEnum.connection, "127.0.0.1")) + " > /dev/udp/127.0.0.1/2333").WaitForExit();
                    a.Until("发现连接请求"); // and the game goes on while nobody connects
                    // The peer holds a TCP connection to port 2333 and drains whatever A sends
                    // into /dev/null in the background. For each file path it reads from its
                    // input, it writes that file's contents to the socket, and when its input ends
                    // it kills the reader.
                    Process peer = a.Bash("exec 3<>/dev/tcp/127.0.0.1/2333 && { cat <&3 >/dev/null & while read f; do cat $f >&3; done; kill $!; }");
                    a.Until("等待玩家数据");
                    a.Send("wait 2"); // A's own data goes out one second after the connection
                    a.Look();
                    return peer;
                };

                using (Process peer = connect())
                {
                    // One line means one file, so both messages reach A in one write.
                    peer.StandardInput.WriteLine(Written(dir, info, weapon));
                    a.Until("Weapon0 (");
                    a.Send("click Weapon0", "click WeaponOK");
                    a.Until("PaiDown/Pai1/");
                    // Closing the peer's input ends its loop, so the peer leaves during the deal,
                    // and A must then show that text.
                    peer.StandardInput.Close();
                    peer.WaitForExit();
                    a.Until("数据传输错误");
                }
                a.Send("wait 21", "click MenuArrow", "click MainMenu", "wait 3", "click Online"); // after A has sent again to the gone peer

                using (Process peer = connect())
                {
                    // This time only the info goes, so A picks its weapon first.
                    peer.StandardInput.WriteLine(Written(dir, info));
                    a.Until("Weapon0 (");
                    a.Send("click Weapon0", "click WeaponOK", "wait 8");
                    // With no weapon from the peer after eight more seconds, no card has been
                    // dealt.
                    Assert.DoesNotContain("PaiDown/Pai1/", a.Look());
                    // The peer's weapon, arriving after A's choice, starts the deal.
                    peer.StandardInput.WriteLine(Written(dir, weapon));
                    a.Until("PaiDown/Pai1/");
                    peer.StandardInput.Close();
                    peer.WaitForExit();
                }
            }
        }
        finally
        {
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }
    }

    [Fact]
    public void WorkHandedToTheMainThreadBeforeTheHelperStartsIsDone()
    {
        Game.Start();
        bool done = false;
        // The delegate is queued right after Game.Start, before any frame has run, and 0.2 s of
        // play must be enough for it to have run.
        MonoSingleton<AccrossThreadHelper>.Instance.AddDelegate(() => done = true);
        Player.Run(0.2);
        Assert.True(done);
    }

    [Fact]
    public void CancelClosesTheSearchAndBothCanStartAgain()
    {
        WithTwoCopies((a, b) =>
        {
            OpenRoom(a);
            a.Send("click CancelSearch");
            // Cancelling puts A back at the online menu, with the text OpenRoom waits for gone.
            Assert.DoesNotContain("等待连接中", a.Until("CreateRoom ("));
            b.Send("click JoinRoom");
            b.Until("开始搜索房间");
            b.Send("click CancelSearch");
            Assert.DoesNotContain("开始搜索房间", b.Until("JoinRoom ("));
            Thread.Sleep(1000);
            // A second after B's cancel, B's screen lists no 127.0.0.x address.
            Assert.DoesNotContain("127.0.0.", b.Look());

            // After both cancels, the two copies can open and join again and reach play.
            OpenRoom(a);
            b.Send("click JoinRoom");
            a.Until("online");
            b.Until("online");
        });
    }
}

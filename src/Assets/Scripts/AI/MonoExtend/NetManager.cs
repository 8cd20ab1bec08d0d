/*
 * Runs a two-player LAN link in two phases: UDP discovery on port 2333, then one TCP stream for
 * game messages. StartConnection picks a role. The client sends its own address to every address
 * sharing its first three octets, and the server answers with its own address; the server then
 * listens and the client connects over TCP. Background threads read and deserialize NetData
 * packets and pass their game effects to AccrossThreadHelper delegates. SendMessage stamps each
 * packet with a per-direction sequence counter, and receivers use it to drop stale packets. Timing
 * resends the last packet after a silence, and StopConnect tears everything down and returns the
 * mode to none.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public class NetManager : MonoSingleton<NetManager>{

    //网络连接
    private Socket mySocket;     //本地套接字
    /// <summary>
    /// On the client, the server's TCP endpoint (the IP it replied with, port 2333);
    /// SendMessageToSever refuses to send while this is null.
    /// </summary>
    private IPEndPoint severEP;  //对方的主机ip
    /// <summary>
    /// On the server, the client's UDP source endpoint taken from its discovery packet. The
    /// discovery reply goes here, and SendMessageToClient treats null as not connected.
    /// </summary>
    private EndPoint clientEP;         //客户端服务端套接字
    /// <summary>
    /// Holds whichever background loop is current: first the UDP discovery receiver, then the TCP
    /// receiver that replaces it.
    /// </summary>
    private Thread t;            //线程，用于接收数据
    /// <summary>
    /// none means idle. StartConnection only runs from none, and both TCP receive loops end once
    /// the value changes.
    /// </summary>
    public NetModeEnum curNetModeEnum;
    private string ip;           //本地主机ip
    /// <summary>
    /// Peer address. It starts as IPAddress.Any and is overwritten by the IP carried in a
    /// connection packet.
    /// </summary>
    private IPAddress tarIPAddress;
    public NetConnectUIRootActive netConnectUIRootActive;
    /// <summary>
    /// Time.time of the last handled game message, or of Timing's start; Timing measures silence
    /// from it.
    /// </summary>
    private float lastDateTime;
    /// <summary>
    /// Last packet passed to SendMessage, kept with its stamped index so that a resend is seen as a
    /// duplicate by the peer.
    /// </summary>
    private NetData lastNetData;
    /// <summary>
    /// Counter for client-to-server packets: the client stamps and increments it on send, and the
    /// server stores the next index it expects.
    /// </summary>
    public int clientIndex;
    /// <summary>
    /// Same as clientIndex, but for server-to-client packets.
    /// </summary>
    public int severIndex;

    /// <summary>
    /// While set, StopConnect refuses to tear down; searchSeverCor clears it when the scan ends.
    /// </summary>
    private bool isLock;

    /// <summary>
    /// TCP stream used on either role, both for writes from the main thread and for reads on the
    /// receive thread.
    /// </summary>
    private NetworkStream networkStream;
    private TcpListener tcpListener;

    //客户端tcp
    private bool isFindHost;

    private TcpClient tcpClient;

    /// <summary>
    /// 停止连接
    /// </summary>
    public bool StopConnect()
    {
        // While isLock is set nothing is closed and the caller gets false.
        if (isLock)
        {
            return false;
        }
        
        if (t != null)
        {
            t.Abort();
        }
        StopAllCoroutines();

        if (mySocket != null)
        {
            mySocket.Close();
        }
        // The exit message must go out before DisConnectToSever or CloseSever closes the TCP side.
        // The peer handles "exit" by returning to the main menu.
        if (curNetModeEnum == NetModeEnum.client)
        {
            SendMessage(new NetData(NetEnum.active, "exit"));
            DisConnectToSever();
        }
        if (curNetModeEnum == NetModeEnum.sever)
        {
            SendMessage(new NetData(NetEnum.active, "exit"));
            CloseSever();
        }
        // Resetting counters and endpoints and setting mode none lets StartConnection run again,
        // and the receive loops see that their role has ended.
        clientIndex = 0;
        severIndex = 0;
        severEP = null; clientEP = null; networkStream = null;
        curNetModeEnum = NetModeEnum.none;
        
        if(netConnectUIRootActive!=null)
            netConnectUIRootActive.CloseConnect();

        return true;
    }

    private void OnDestroy()
    {
        StopConnect();
    }




    /// <summary>
    /// Starts with no role, zeroed counters and Any as the placeholder peer address.
    /// AccrossThreadHelper is initialized here because every receive path posts its work through
    /// it.
    /// </summary>
    public override void Init()
    {
        base.Init();
        isLock = false;
        clientIndex = 0;
        severIndex = 0;

        //加载带回传方法类
        MonoSingleton<AccrossThreadHelper>.Instance.Init();

        curNetModeEnum = NetModeEnum.none;

        tarIPAddress = IPAddress.Any;
    }


    


    /// <summary>
    /// Started by netStartCor. Every 10 seconds it resends lastNetData if nothing has been handled
    /// for at least 10 seconds. The first check runs with 0 s elapsed and sends nothing. The resend
    /// keeps its old index, so a peer that already has it drops it.
    /// </summary>
    IEnumerator Timing()
    {

        lastDateTime = Time.time;
        while (true)
        {
            if (Time.time - lastDateTime >= 10 && lastNetData!=null)
            {
                ReSendMessage(lastNetData);
            }
            yield return new WaitForSeconds(10);
        }
    }

    /// <summary>
    /// 开始连接
    /// </summary>
    /// <param name="netModeEnum"></param>
    public void StartConnection(NetModeEnum netModeEnum)
    {
        if (curNetModeEnum != NetModeEnum.none)
        {
            return;
        }
        // A new IPv4 UDP socket is made on each start, because the previous one is closed after
        // discovery or by StopConnect.
        mySocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
        if (netModeEnum == NetModeEnum.client)
        {
            StartSearchSever();
        }
        else
        {
            StartWaitClient();
        }
    }

    /// <summary>
    /// Stamps the packet with this side's outgoing counter and then increments it; a client sending
    /// three packets numbers them 0, 1 and 2 through clientIndex. With mode none nothing is sent,
    /// but the packet still becomes lastNetData.
    /// </summary>
    public void SendMessage(NetData netData)
    {
        lastNetData = netData;

        if (curNetModeEnum == NetModeEnum.client)
        {
            netData.index = clientIndex;
            clientIndex += 1;
            SendMessageToSever(netData);
        }
        if (curNetModeEnum == NetModeEnum.sever)
        {
            netData.index = severIndex;
            severIndex += 1;
            SendMessageToClient(netData);
        }
    }

    /// <summary>
    /// Sends again without restamping, so the index stays the one SendMessage gave.
    /// </summary>
    private void ReSendMessage(NetData netData)
    {

        if (curNetModeEnum == NetModeEnum.client)
        {
            SendMessageToSever(netData);
        }
        if (curNetModeEnum == NetModeEnum.sever)
        {
            SendMessageToClient(netData);
        }
    }





    /// <summary>
    /// 开始搜索房间
    /// </summary>
    private void StartSearchSever()
    {
        netConnectUIRootActive.ShowText("目前只支持局域网联机，请确定已有房间建立");
        netConnectUIRootActive.ShowText("(可能会发生不可估计的错误)");
        netConnectUIRootActive.ShowText("(忍义肢暂时不可用于联机哦)");
        curNetModeEnum = NetModeEnum.client;
        netConnectUIRootActive.ShowText("开始搜索房间。。。");
        // The local IPv4 address is shown to the player. searchSeverCor also uses it as the subnet
        // prefix and as the payload of the search packet.
        ip = GetIpv4Address();
        netConnectUIRootActive.ShowText(ip);
        
        SearchSever();

    }

    /// <summary>
    /// 开始等待房间
    /// </summary>
    private void StartWaitClient()
    {
        netConnectUIRootActive.ShowText("目前只支持局域网联机");
        netConnectUIRootActive.ShowText("(可能会发生不可估计的错误)");
        netConnectUIRootActive.ShowText("(忍义肢暂时不可用于联机哦)");
        curNetModeEnum = NetModeEnum.sever;
        netConnectUIRootActive.ShowText("等待连接中。。。");
        ip = GetIpv4Address();
        netConnectUIRootActive.ShowText(ip);

        CreateWaitingSever();

    }



    /// <summary>
    /// 创建等待连接服务器（监听）
    /// </summary>
    private void CreateWaitingSever()
    {
        // Binds to this host's first IPv4 address on port 2333, the fixed port that clients probe
        // in SendSearchMessage.
        mySocket.Bind(new IPEndPoint(IPAddress.Parse(GetIpv4Address()), 2333));
        // ReceiveFrom blocks, so receiving runs on its own thread.
        t = new Thread(new ThreadStart(ReciveSearchMessageFromClient));
        t.Start();

    }

    /// <summary>
    /// 接收来自客户端的搜索包
    /// </summary>
    private void ReciveSearchMessageFromClient()
    {
        while (true)
        {
            // This endpoint only supplies the address family. ReceiveFrom replaces it with the
            // sender's address and port, which HandleMessageFromClient keeps as clientEP.
            EndPoint ep = new IPEndPoint(tarIPAddress, 0);
            // Each datagram is read into a new 1024-byte buffer, so a serialized search packet
            // must fit in that size.
            byte[] data = new byte[1024];
            mySocket.ReceiveFrom(data, ref ep);

            //反序列化数据包
            NetData netData = (NetData)SerializeHelper.DeSerialize(data);

            HandleMessageFromClient(netData, ep);


        }

    }

    /// <summary>
    /// 服务器发送数据包（回复）
    /// </summary>
    /// <param name="netData"></param>
    private void SendSearchMessageToClient(NetData netData)
    {
        mySocket.SendTo(SerializeHelper.Serialize(netData), clientEP);
    }



    /// <summary>
    /// 创建服务器
    /// </summary>
    private IEnumerator CreateSever()
    {
        // Stops the UDP receive thread before mySocket is closed below.
        t.Abort();
        // TCP listener on the same port number as UDP discovery; TCP and UDP ports are separate,
        // so both can be bound at once.
        tcpListener = new TcpListener(new IPEndPoint(IPAddress.Parse(ip), 2333));
        tcpListener.Start();
        // The reply carrying this host's IP is sent only after the listener has started, so the
        // client's Connect finds it listening.
        SendSearchMessageToClient(new NetData(NetEnum.connection, this.ip));
        mySocket.Close();
        TcpClient client = null;
        // Polls Pending once per frame so that AcceptTcpClient does not block the main thread
        // while no client is waiting.
        while (!tcpListener.Pending())
        {
            yield return null;
        }
        try
        {
            client = tcpListener.AcceptTcpClient();
        }
        catch
        {
            netConnectUIRootActive.ShowText("建立tcp连接出错。。。");
            yield break;
        }
        
        // From here on, this stream serves both sends and the ReciveMessageFromClient thread.
        networkStream = client.GetStream();
        t = new Thread(new ThreadStart(ReciveMessageFromClient));
        t.Start();
        netConnectUIRootActive.ShowText("已连接至客户端。。。");
        netConnectUIRootActive.ShowText("等待玩家数据。。。");
        StartCoroutine(netStartCor());
    }

    /// <summary>
    /// 发送数据
    /// </summary>
    /// <param name="netData"></param>
    private void SendMessageToClient(NetData netData)
    {
        // clientEP is set only by a discovery packet, so sends made before a client is found are
        // dropped. Write errors are shown and swallowed.
        if (clientEP == null || networkStream == null)
        {
            return;
        }
        byte[] bytes = SerializeHelper.Serialize(netData);
        try
        {
            networkStream.Write(bytes, 0, bytes.Length);
        }
        catch
        {
            netConnectUIRootActive.ShowText("数据传输错误。。。");
        }
    }

    /// <summary>
    /// 关闭服务器
    /// </summary>
    private void CloseSever()
    {
        if (tcpListener != null)
        {
            tcpListener.Stop();
        }

        if (t != null)
        {
            t.Abort();
        }
    }

    /// <summary>
    /// 接收来自客户端的数据
    /// </summary>
    private void ReciveMessageFromClient()
    {
        // Reads one packet from the stream on each pass while the role is server. Any exception,
        // including a closed stream, posts an error message through AccrossThreadHelper and ends
        // the loop.
        while (curNetModeEnum == NetModeEnum.sever)
        {
            try
            {
                //反序列化数据包
                NetData netData = (NetData)SerializeHelper.DeSerialize(networkStream);
                
                HandleMessageFromClient(netData, null);
            }
            catch
            {
                MonoSingleton<AccrossThreadHelper>.Instance.AddDelegate(() =>
                {
                    netConnectUIRootActive.ShowText("数据传输错误。。。");
                });
                break;
            }
        }

    }


    /// <summary>
    /// 处理来自客户端的数据
    /// </summary>
    /// <param name="netData"></param>
    private void HandleMessageFromClient(NetData netData, EndPoint ep)
    {
        // Called from both server receive threads: ep is the UDP sender during discovery and null
        // for TCP packets. A connection packet whose payload parses as an IP starts CreateSever on
        // the main thread; connection packets skip the sequence check.
        if (netData.netEnum == NetEnum.connection)
        {
            IPAddress ip;
            if (IPAddress.TryParse(netData.data, out ip))
            {
                clientEP = ep;
                tarIPAddress = ip;
                MonoSingleton<AccrossThreadHelper>.Instance.AddDelegate(() =>
                {
                    netConnectUIRootActive.ShowText("发现连接请求。。。");

                    StartCoroutine(CreateSever());

                });
            }
            return;
        }



        // Drops stale or repeated packets. With clientIndex at 5, index 3 is ignored, while index
        // 5 or 7 is accepted and sets clientIndex to 6 or 8.
        if (netData.index < clientIndex)
        {
            return;
        }
        clientIndex = netData.index + 1;


        //玩家信息
        if (netData.netEnum == NetEnum.info)
        {
            // Game effects run as delegates posted to AccrossThreadHelper rather than on this
            // thread. Each one refreshes lastDateTime so Timing sees the link as active.
            MonoSingleton<AccrossThreadHelper>.Instance.AddDelegate(() =>
            {

                lastDateTime = Time.time;

                netConnectUIRootActive.ShowText(netData.playerInfoNetData.name);
                MonoSingleton<GameManager>.Instance.GetPlayer2InfoAndStartNetGame(netData.playerInfoNetData);
            }
            );
            
            
        }

        //玩家操作
        if (netData.netEnum == NetEnum.active)
        {
            // Active payloads are colon-separated: the first field names the action and the rest
            // are integers. For example, "weapon:2" selects GetWeaponEnums()[2] for player2, and
            // "kingAdd:1:4" passes 1 and 4.
            string[] ss = netData.data.Split(':');
            if (ss[0] == "weapon")
            {
                MonoSingleton<AccrossThreadHelper>.Instance.AddDelegate(() =>
                {
                    lastDateTime = Time.time;
                    MonoSingleton<NetCardManage>.Instance.PlayerSelectWeaponOk(PlayerEnum.player2, WeaponData.GetWeaponEnums()[int.Parse(ss[1])]);
                });
                return;
            }
            if (ss[0] == "pai")
            {
                MonoSingleton<AccrossThreadHelper>.Instance.AddDelegate(() =>
                {
                    lastDateTime = Time.time;
                    // A pai message applies the card and then starts this side's turn.
                    MonoSingleton<NetCardManage>.Instance.PopPaiCallBack(int.Parse(ss[1]));
                    MonoSingleton<NetCardManage>.Instance.startTurnCallBack();
                });

                return;
            }

            if (ss[0] == "popking")
            {
                MonoSingleton<AccrossThreadHelper>.Instance.AddDelegate(() =>
                {
                    lastDateTime = Time.time;
                    MonoSingleton<NetCardManage>.Instance.PopKingCallBack(int.Parse(ss[1]));
                });
                return;
            }

            if (ss[0] == "roundstart")
            {
                MonoSingleton<AccrossThreadHelper>.Instance.AddDelegate(() =>
                {
                    lastDateTime = Time.time;
                    MonoSingleton<NetCardManage>.Instance.RoundStartCallBack();
                });
            }

            if (ss[0] == "kingactive")
            {
                MonoSingleton<AccrossThreadHelper>.Instance.AddDelegate(() =>
                {
                    lastDateTime = Time.time;
                    MonoSingleton<NetCardManage>.Instance.ActiveKingCallBack(int.Parse(ss[1]));
                });
            }
            if (ss[0] == "kingAdd")
            {
                MonoSingleton<AccrossThreadHelper>.Instance.AddDelegate(() =>
                {
                    lastDateTime = Time.time;
                    MonoSingleton<NetCardManage>.Instance.ActiveAddKingCallBack(int.Parse(ss[1]), int.Parse(ss[2]));
                });
            }

            if (ss[0] == "exit")
            {
                MonoSingleton<AccrossThreadHelper>.Instance.AddDelegate(() =>
                {
                    MonoSingleton<UIManager>.Instance.BackMainMenu();
                });
            }
        }

        //玩家操作完成
        if (netData.netEnum == NetEnum.back)
        {
            string[] ss = netData.data.Split(':');
            if (ss[0] == "kingactivedone")
            {
                MonoSingleton<AccrossThreadHelper>.Instance.AddDelegate(() =>
                {
                    lastDateTime = Time.time;
                    MonoSingleton<NetCardManage>.Instance.KingActiveDoneCallBack();
                });
                return;
            }
        }

        //心跳包
        if (netData.netEnum == NetEnum.heart)
        {

        }

    }





    /// <summary>
    /// 搜索房间
    /// </summary>
    private void SearchSever()
    {
        // The UDP receiver runs on a thread, while the probing runs as a coroutine on the main
        // thread.
        t = new Thread(new ThreadStart(ReciveSearchMessageFromSever));
        t.Start();

        StartCoroutine(searchSeverCor());
    }
    IEnumerator searchSeverCor()
    {
        isFindHost = false;
        NetData netData = new NetData(NetEnum.connection, ip);
        // Splits the local address into octets. For a.b.c.d the loop probes a.b.c.1 through
        // a.b.c.255, one every 0.05 s, so a full scan takes about 12.75 s; it stops early once
        // isFindHost is set.
        string[] thr = ip.Split('.');
        for (int i = 1; i <= 255 && !isFindHost; i++)
        {
            netConnectUIRootActive.FreshText(thr[0] + "." + thr[1] + "." + thr[2] + "." + i.ToString());
            SendSearchMessage(netData, thr[0] + "." + thr[1] + "." + thr[2] + "." + i.ToString());
            yield return new WaitForSeconds(0.05f);
        }
        // isLock is cleared when the scan ends, whether or not a host was found.
        isLock = false;
    }
    /// <summary>
    /// 发送数据包
    /// </summary>
    /// <param name="netData"></param>
    /// <param name="ip"></param>
    private void SendSearchMessage(NetData netData, string ip)
    {
        // The search packet carries the client's own IP, which the server must be able to parse to
        // treat it as a connection request.
        mySocket.SendTo(SerializeHelper.Serialize(netData), new IPEndPoint(IPAddress.Parse(ip), 2333));
    }



    /// <summary>
    /// 接收数据
    /// </summary>
    private void ReciveSearchMessageFromSever()
    {
        while (true)
        {
            // As on the server, ep only gives the address family. The sender is not kept, because
            // the reply's payload names the server.
            EndPoint ep = new IPEndPoint(tarIPAddress, 0);
            byte[] data = new byte[1024];
            mySocket.ReceiveFrom(data, ref ep);

            //反序列化数据包
            NetData netData = (NetData)SerializeHelper.DeSerialize(data);

            HandleMessageFromSever(netData);
        }
    }



    /// <summary>
    /// 客户端tcp连接服务器
    /// </summary>
    private void ConnectToSever()
    {
        // Runs on the main thread from the reply delegate, so Connect blocks the main thread until
        // the TCP handshake finishes or fails.
        t.Abort();
        tcpClient = new TcpClient();
        tcpClient.Connect(severEP);
        netConnectUIRootActive.ShowText("???");
        // Only a connected client starts the receive thread and the game-start coroutine.
        if (tcpClient.Connected)
        {
            networkStream = tcpClient.GetStream();

            t = new Thread(new ThreadStart(ReciveMessageFromSever));
            t.Start();
            netConnectUIRootActive.ShowText("连接服务器成功。。。");
            netConnectUIRootActive.ShowText("等待玩家数据。。。");
            StartCoroutine(netStartCor());
        }
    }
    /// <summary>
    /// 接收来自服务器的数据
    /// </summary>
    private void ReciveMessageFromSever()
    {
        // Works like ReciveMessageFromClient. The error is shown only if the role is still client,
        // so a disconnect made by StopConnect is not reported.
        while (curNetModeEnum == NetModeEnum.client)
        {
            try
            {
                //反序列化数据包
                NetData netData = (NetData)SerializeHelper.DeSerialize(networkStream);

                HandleMessageFromSever(netData);
            }
            catch
            {
                MonoSingleton<AccrossThreadHelper>.Instance.AddDelegate(() =>
                {
                    if (curNetModeEnum == NetModeEnum.client)
                        netConnectUIRootActive.ShowText("数据传输错误。。。");
                });
                break;
            }
        }

    }


    /// <summary>
    /// 向服务器发送信息
    /// </summary>
    /// <param name="netData"></param>
    private void SendMessageToSever(NetData netData)
    {
        // severEP is set only when a discovery reply arrives, so sends made before that are
        // refused with a message.
        if (severEP == null)
        {
            netConnectUIRootActive.ShowText("severEP 为空");
            return;
        }
        byte[] bytes = SerializeHelper.Serialize(netData);
        try
        {
            networkStream.Write(bytes, 0, bytes.Length);
        }
        catch
        {
            netConnectUIRootActive.ShowText("数据传输错误。。。");
        }

    }

    /// <summary>
    /// 关闭/断开连接
    /// </summary>
    private void DisConnectToSever()
    {
        // Closes the TCP client and aborts the receive thread; StopConnect closes the UDP socket
        // separately.
        if (tcpClient != null)
        {
            tcpClient.Close();
        }
        if (t != null)
        {
            t.Abort();
        }
    }



    /// <summary>
    /// 处理来自房间的数据
    /// </summary>
    /// <param name="netData"></param>
    private void HandleMessageFromSever(NetData netData)
    {
        // A reply with a parsable IP fixes the server endpoint at that IP on port 2333. On the
        // main thread it then ends the scan, stops discovery, closes the UDP socket and connects
        // over TCP.
        if (netData.netEnum == NetEnum.connection)
        {
            IPAddress ip;
            if (IPAddress.TryParse(netData.data, out ip))
            {
                tarIPAddress = ip;
                severEP = new IPEndPoint(tarIPAddress, 2333);

                MonoSingleton<AccrossThreadHelper>.Instance.AddDelegate(() =>
                {
                    isFindHost = true;
                    netConnectUIRootActive.ShowText("找到主机。。。" + netData.data);
                    t.Abort();
                    mySocket.Close();
                    ConnectToSever();
                });
            }
            return;
        }



        // Same check as on the server, using severIndex for server-to-client packets.
        if (netData.index < severIndex)
        {
            return;
        }
        severIndex = netData.index + 1;

        // The field is read when the delegate runs, so it shows the counter at that moment rather
        // than when the packet arrived.
        MonoSingleton<AccrossThreadHelper>.Instance.AddDelegate(() =>
        {
            netConnectUIRootActive.FreshText(severIndex.ToString());
        });

        //玩家信息
        if (netData.netEnum == NetEnum.info)
        {
            MonoSingleton<AccrossThreadHelper>.Instance.AddDelegate(() =>
            {
                lastDateTime = Time.time;
                netConnectUIRootActive.ShowText("玩家信息：");
                netConnectUIRootActive.ShowText(netData.playerInfoNetData.name);
                MonoSingleton<GameManager>.Instance.GetPlayer2InfoAndStartNetGame(netData.playerInfoNetData);
            }
            );


        }

        //玩家操作
        if (netData.netEnum == NetEnum.active)
        {
            string[] ss = netData.data.Split(':');
            if (ss[0] == "weapon")
            {
                MonoSingleton<AccrossThreadHelper>.Instance.AddDelegate(() =>
                {
                    lastDateTime = Time.time;
                    MonoSingleton<NetCardManage>.Instance.PlayerSelectWeaponOk(PlayerEnum.player2, WeaponData.GetWeaponEnums()[int.Parse(ss[1])]);
                });
                return;
            }

            // downpai carries two integers for PopDownPaiCallBack; only the client handles it.
            if (ss[0] == "downpai")
            {
                MonoSingleton<AccrossThreadHelper>.Instance.AddDelegate(() =>
                {
                    lastDateTime = Time.time;
                    MonoSingleton<NetCardManage>.Instance.PopDownPaiCallBack(int.Parse(ss[1]), int.Parse(ss[2]));
                });
                return;
            }

            // "turn:1" starts this side's turn; any other value hands the turn to player2.
            if (ss[0] == "turn")
            {
                MonoSingleton<AccrossThreadHelper>.Instance.AddDelegate(() =>
                {
                    lastDateTime = Time.time;
                    if (ss[1] == "1")
                    {
                        MonoSingleton<NetCardManage>.Instance.startTurnCallBack();
                    }
                    else
                    {
                        MonoSingleton<NetCardManage>.Instance.gameData.currentPlayer = PlayerEnum.player2;
                    }
                });
                return;
            }

            if (ss[0] == "pai")
            {
                MonoSingleton<AccrossThreadHelper>.Instance.AddDelegate(() =>
                {
                    lastDateTime = Time.time;
                    MonoSingleton<NetCardManage>.Instance.PopPaiCallBack(int.Parse(ss[1]));
                    MonoSingleton<NetCardManage>.Instance.startTurnCallBack();
                });
                return;
            }

            if (ss[0] == "popking")
            {
                MonoSingleton<AccrossThreadHelper>.Instance.AddDelegate(() =>
                {
                    lastDateTime = Time.time;
                    MonoSingleton<NetCardManage>.Instance.PopKingCallBack(int.Parse(ss[1]));
                });
                return;
            }

            if (ss[0] == "roundstart")
            {
                MonoSingleton<AccrossThreadHelper>.Instance.AddDelegate(() =>
                {
                    lastDateTime = Time.time;
                    MonoSingleton<NetCardManage>.Instance.RoundStartCallBack();
                   // The client echoes roundstart back, so the server also runs
                   // RoundStartCallBack. The server's handler does not echo, so there is no loop.
                   SendMessage(new NetData(NetEnum.active,"roundstart"));
                    
                });
            }
            if (ss[0] == "kingactive")
            {
                MonoSingleton<AccrossThreadHelper>.Instance.AddDelegate(() =>
                {
                    lastDateTime = Time.time;
                    MonoSingleton<NetCardManage>.Instance.ActiveKingCallBack(int.Parse(ss[1]));
                });
            }
            if (ss[0] == "kingAdd")
            {
                MonoSingleton<AccrossThreadHelper>.Instance.AddDelegate(() =>
                {
                    lastDateTime = Time.time;
                    MonoSingleton<NetCardManage>.Instance.ActiveAddKingCallBack(int.Parse(ss[1]), int.Parse(ss[2]));
                });
            }

            if (ss[0] == "exit")
            {
                MonoSingleton<AccrossThreadHelper>.Instance.AddDelegate(() =>
                {
                    MonoSingleton<UIManager>.Instance.BackMainMenu();
                });
            }
        }

        //玩家操作完成
        if (netData.netEnum == NetEnum.back)
        {
            string[] ss = netData.data.Split(':');
            if (ss[0] == "kingactivedone")
            {
                MonoSingleton<AccrossThreadHelper>.Instance.AddDelegate(() =>
                {
                    lastDateTime = Time.time;
                    MonoSingleton<NetCardManage>.Instance.KingActiveDoneCallBack();
                });
                return;
            }
        }

        //心跳包
        if (netData.netEnum == NetEnum.heart)
        {

        }

    }







    /// <summary>
    /// 开始游戏
    /// </summary>
    /// <returns></returns>
    IEnumerator netStartCor()
    {
        // Waits one second after the TCP link is up before starting the game, then begins Timing's
        // resend checks.
        yield return new WaitForSeconds(1);
        MonoSingleton<GameManager>.Instance.StartNetGame();
        StartCoroutine(Timing());
    }





    /// <summary>
    /// 获取可用端口
    /// </summary>
    /// <returns></returns>
    private int Port()
    {
        int port;
        do
        {
            // Unity's integer Random.Range excludes the maximum, so candidates run from 10000 to
            // 24999. The loop retries until IsAvaliable reports a free port.
            port = UnityEngine.Random.Range(10000, 25000);

        }
        while (!IsAvaliable(port));
        return port;
    }
    
    /// <summary>
    /// 该端口是否可用
    /// </summary>
    private bool IsAvaliable(int port)
    {
        // Tests the port by binding a TCP socket to it on all interfaces; finally closes the
        // socket whatever the result.
        Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        bool result = false;
        try
        {
            socket.Bind(new IPEndPoint(IPAddress.Any, port));
            result = true;
        }
        catch
        {
            result = false;
        }
        finally
        {
            socket.Close();
        }
        return result;
    }

    /// <summary>
    /// 获取ip
    /// </summary>
    /// <returns></returns>
    private string GetIpv4Address()
    {
        // Returns the first IPv4 entry among the host name's addresses, or null if there is none.
        foreach (var item in Dns.GetHostAddresses(Dns.GetHostName()))
        {
            if (item.AddressFamily == AddressFamily.InterNetwork)
            {
                return item.ToString();
            }
        }
        return null;
    }
}

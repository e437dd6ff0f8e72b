namespace EvnoLix
{
    #region ConnectState

    /// <summary>
    /// 当Business进程获取RemoteControl连接情况时调用，在此回调中获取连接情况。
    /// </summary>
    /// <param name="resultCode">结果状态</param>
    /// <param name="message">消息</param>
    /// <param name="state">连接状态 EvsaNixConnectState</param>
    public delegate void EvsaNixConnectState(int resultCode, string message, int state);

    /// <summary>
    /// 连接状态改变时调用，在此回调中获取连接变更情况。
    /// </summary>
    /// <param name="state">当前状态 EvsaNixConnectState</param>
    public delegate void EvsaNixConnectStateChanged(int state);
    #endregion

    #region IPCActionInfo
    //[[ IPC基础状态返回
    /// <summary>
    /// 返回状态，包括退出进程、启停远程控制、设置验证方式、发送数据等
    /// </summary>
    /// <param name="actionCode">动作类型，退出进程(0)、启动远程控制(1)、停止远程控制(2)、设置验证方式为准入(3)、设置验证方式为密码(4)、发送数据(5)</param>
    /// <param name="resultCode">对应动作类型的结果状态</param>
    /// <param name="message">消息</param>
    public delegate void IPCActionInfo(int actionCode, int resultCode, string message);
    #endregion

    #region VideoInfo

    /// <summary>
    /// 视频质量回调
    /// </summary>
    /// <param name="video_info">视频质量反馈数据</param>
    public delegate void IPCVideoInfo(_VIDEO_INFO video_info);

    #endregion

    #region VideoStatus
    /// <summary>
    /// IPC视频状态返回
    /// </summary>
    /// <param name="eventCode">视频类型</param>
    /// <param name="message">返回结果</param>
    public delegate void IPCVideoStatus(int eventCode, string message);
    #endregion

    #region LocalConnect
    /// <summary>
    /// 与Business进程连接时回调
    /// </summary>
    public delegate void IPCLocalConnected();

    /// <summary>
    /// 与Business进程断开连接时回调
    /// </summary>
    public delegate void IPCLocalDisconnected();
    #endregion

    #region RemoteConnect
    /// <summary>
    /// 以被控方连接控制方时回调
    /// </summary>
    /// <param name="pipeName">通讯地址</param>
    /// <param name="deviceID">被控方的设备ID</param>
    public delegate void IPCRemoteConnected(string pipeName, string deviceID);

    /// <summary>
    /// 以被控方断开控制方连接时回调
    /// </summary>
    /// <param name="pipeName">通讯地址</param>
    /// <param name="deviceID">被控方的设备ID</param>
    public delegate void IPCRemoteDisconnected(string pipeName, string deviceID);

    /// <summary>
    /// 当控制方向本机发起远控，本机以远端方式被控制，远控开启时回调
    /// </summary>
    /// <param name="deviceID">被控方的设备ID</param>
    public delegate void IPCRemoteControlStarted(string deviceID);

    /// <summary>
    /// 当控制方向本机发起远控，本机以远端方式被控制，远控关闭时回调
    /// </summary>
    /// <param name="deviceID">被控方的设备ID</param>
    public delegate void IPCRemoteControlStoped(string deviceID);
    #endregion

    #region IPCDeviceInfo
    /// <summary>
    /// 分配DeviceID和Password时回调
    /// </summary>
    /// <param name="resultCode">分配结果，NO_ERROR(0)表示分配成功</param>
    /// <param name="deviceID">分配的DeviceID</param>
    /// <param name="password">分配的Password</param>
    public delegate void IPCDeviceInfo(int resultCode, string deviceID, string password);

    /// <summary>
    /// 当DeviceID和Password更新时回调
    /// </summary>
    /// <param name="deviceID">新的DeviceID</param>
    /// <param name="password">新的Password</param>
    public delegate void IPCDeviceInfoChanged(string deviceID, string password);
    #endregion

    #region IPCSendData

    /// <summary>
    /// Business进程发送数据后回调
    /// </summary>
    /// <param name="resultCode">发送结果</param>
    /// <param name="message">消息</param>
    public delegate void IPCSendData(int resultCode, string message);

    /// <summary>
    /// Business进程接收到对端（远程）发送的数据后回调
    /// </summary>
    /// <param name="resultCode">接收结果</param>
    /// <param name="recv_data">接收到的数据</param>
    public delegate void IPCReceiveData(int resultCode, _SEND_DATA recv_data);
    #endregion

    #region VersionNo
    /// <summary>
    /// 当取到远控端版本号时回调
    /// </summary>
    /// <param name="version">about us中的版本号</param>
    public delegate void EvsaNixVersion(string version);
    #endregion

    #region Close RC

    /// <summary>
    /// 远控端请求关闭
    /// </summary>
    /// <param name="resultCode">结果状态</param>
    /// <param name="message">消息</param>
     public delegate void IPCRemoteControlSetPrompt(int resultCode, string message);

    /// <summary>
    /// 以远端方式被控制时，体验提醒开关状态的回调
    /// </summary>
    /// <param name="resultCode">结果状态</param>
    /// <param name="value">提醒开关的值</param>
     public delegate void IPCRemoteControlGetPrompt(int resultCode, bool value, string message);

    /// <summary>
    /// 本机作为被控方时与控制方的连接状态回调，true为已连接，false为未连接
    /// </summary>
    public delegate void IPCLocalAuthCompleted(bool auth);
    /// <summary>
    /// 被远端控制时，是否直接验证过的回调
    /// </summary>
    /// <param name="resultCode">验证结果</param>
    /// <param name="message">消息</param>
     public delegate void IPCRemoteDeviceConnected(int resultCode, string message);



    #endregion


}

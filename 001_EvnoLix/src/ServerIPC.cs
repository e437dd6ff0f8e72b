/*
 * Sends remote-control commands as compact JSON strings over the inherited local pipe, and turns
 * JSON messages read back from it into this class's events. Each send method first checks that the
 * pipe exists and is connected, then nests a payload object inside an envelope with a command key,
 * writes it, logs, and returns false on any failure. Incoming messages are dispatched by their
 * event key, and keys this class does not handle are passed to the base class. The controlled
 * device ID is shared state: a controlled-started message sets it, a controlled-stopped message
 * clears it, and SendData uses it as the target.
 */
namespace EvnoLix
{
	using System;
	using Newtonsoft.Json;
	using Newtonsoft.Json.Linq;

	/// <summary>
	/// 远程控制IPC实现[重写]
	/// </summary> 
	public class ServerIPC : BaseIPC
	{
		public ServerIPC() : base()
		{
			// Stays empty until a controlled-started message with data arrives, so SendData before
			// that sends an empty target ID.
			m_deviceIDControled = string.Empty;
		}

		/// <summary>
		/// 当前被控方设备ID
		/// </summary>
		public string DeviceIDControled
		{
			get { return m_deviceIDControled; }
		}

		/// <summary>
		/// 关闭被远程控制方
		/// </summary>
		/// <param name="deviceID">被远控方设备ID</param>
		/// <returns></returns>
		public bool ClosRemoteControled(string deviceID)
		{
			// A null or empty ID is rejected before the pipe is even checked, so no message is
			// sent.
			if (string.IsNullOrEmpty(deviceID))
			{
				Log.ERROR(IPCConst.ER116);
				return false;
			}

			// 与主进程之间的通讯(IPC)
			if (m_localPIPE == null || !m_localPIPE.IsConnected())
			{
				Log.ERROR(IPCConst.ER117);
				return false;
			}

			// The device ID goes into an inner object, which is wrapped in an envelope carrying
			// the close command key; Formatting.None keeps the whole message on one line without
			// indentation.
			try
			{
				// Json1
				JObject _json_jsonP1 = JObject.FromObject(new JsonP1(deviceID));
				// Json2
				JObject _json_jsonP2 = JObject.FromObject(new JsonP2(IPCConst.JK_LOCALIPC_REMOTECONTROLCLOSE, _json_jsonP1));

				// 数据发送
				string _str_jsonString = _json_jsonP2.ToString(Formatting.None); 
				// A false from WriteStream is logged and returned; errors while building or
				// serializing the JSON are caught below instead.
				if (m_localPIPE.WriteStream(_str_jsonString) == false)
				{
					Log.ERROR(IPCConst.ER118);
					return false;
				}
			}
			catch(Exception exc)
			{
				Log.ERROR(IPCConst.ER119 + exc.ToString());
				return false;
			}

			Log.INFO(string.Format(IPCConst.IN120, deviceID));
			return true;
		}

		/// <summary>
		/// 接收被远程控制方设置提示(管理端设置;跟随被控方主机当前的状态设置)
		/// </summary>
		/// <param name="use">是否启用设置　如不启用为恢复主机的原状</param> 
		/// <returns></returns>
		public bool SetRemoteControledPrompt(bool use = false)
		{ 
			// 与主进程之间的通讯(IPC)
			if (m_localPIPE == null || !m_localPIPE.IsConnected())
			{
				Log.ERROR(IPCConst.ER121);
				return false;
			}

			// The flag picks JV_PROMPT_SHOW when true and JV_PROMPT_HIDE when false (the default),
			// so a call with no argument sends the hide value.
			try
			{
				// Json1
				JObject _json_jsonP1 = JObject.FromObject(new JsonP4(use ? IPCConst.JV_PROMPT_SHOW : IPCConst.JV_PROMPT_HIDE));
				// Json2
				JObject _json_jsonP2 = JObject.FromObject(new JsonP2(IPCConst.JK_LOCALIPC_SETREMOTECONTROLEDPROMPT, _json_jsonP1));

				// 数据发送
				string _str_jsonString = _json_jsonP2.ToString(Formatting.None); 
				if (m_localPIPE.WriteStream(_str_jsonString) == false)
				{
					Log.ERROR(IPCConst.ER122);
					return false;
				}
			}
			catch(Exception exc)
			{
				Log.ERROR(IPCConst.ER123 + exc.ToString());
				return false;
			}

			Log.INFO(IPCConst.IN124);
			return true;
		}

		/// <summary>
		/// 接收被远程控制方获取提示(管理端获取;跟随被控方主机当前的状态获取设置)
		/// </summary> 
		/// <returns></returns>
		public bool GetPromptControledPrompt()
		{
			// 与主进程之间的通讯(IPC)
			if (m_localPIPE == null || !m_localPIPE.IsConnected())
			{
				Log.ERROR(IPCConst.ER125);
				return false;
			}

			// This query has no payload, so an empty JObject stands in as the inner object.
			try
			{ 
				// Json2
				JObject _json_jsonP2 = JObject.FromObject(new JsonP2(IPCConst.JK_LOCALIPC_GETPROMPTCONTROLED, new JObject()));

				// 数据发送
				string _str_jsonString = _json_jsonP2.ToString(Formatting.None);
				if (m_localPIPE.WriteStream(_str_jsonString) == false)
				{
					Log.ERROR(IPCConst.ER126);
					return false;
				}
			}
			catch (Exception exc)
			{
				Log.ERROR(IPCConst.ER127 + exc.ToString());
				return false;
			}

			Log.INFO(IPCConst.IN128);
			return true;
		} 

		/// <summary>
		/// 发送数据(通过IPC与主进程之间的通讯(IPC)独有)
		/// </summary>
		/// <param name="sendData">发送的数据</param>
		/// <returns></returns>
		public override bool SendData(_SEND_DATA sendData)
		{
			// 与主进程之间的通讯(IPC)
			if (m_localPIPE == null || !m_localPIPE.IsConnected())
			{
				Log.ERROR(IPCConst.ER129);
				return false;
			}

			// The four values are copied unchanged from sendData, and the envelope targets
			// DeviceIDControled as it is at the moment of the call.
			try
			{
				// Json3
				JObject _json_jsonP3 = new JObject();
				_json_jsonP3.Add(IPCConst.JK_INT, sendData._int_value);
				_json_jsonP3.Add(IPCConst.JK_DOUBLE, sendData._double_value);
				_json_jsonP3.Add(IPCConst.JK_BOOL, sendData._bool_value);
				_json_jsonP3.Add(IPCConst.JK_STRING, sendData._string_value);
				// Json2
				JObject _json_jsonP2 = JObject.FromObject(new JsonP3(IPCConst.JK_LOCALIPC_REMOTECONTROLSEND, DeviceIDControled, _json_jsonP3));

				// 数据发送
				string _str_jsonString = _json_jsonP2.ToString(Formatting.None);
				if (m_localPIPE.WriteStream(_str_jsonString) == false)
				{
					Log.ERROR(IPCConst.ER130);
					return false;
				}
			}
			catch(Exception exc)
			{
				Log.ERROR(IPCConst.ER131 + exc.ToString());
				return false;
			}

			Log.INFO(IPCConst.IN132);
			return true;
		}

		/// <summary>
		/// Parses one received message and raises the matching event; error and description are
		/// optional and default to -999 and an empty string when absent.
		/// </summary>
		protected override void OnReceiveDataLocalIPC(string recvData)
		{
			try
			{
				JObject _json_jsonP2 = JObject.Parse(recvData);
				// A message without an event key cannot be dispatched, so it is logged indented
				// and dropped.
				if(_json_jsonP2.ContainsKey(IPCConst.JK_EVENT) == false)
				{
					Log.WARN(string.Format(IPCConst.WA133,_json_jsonP2.ToString(Formatting.Indented)));
					return;
				}

				// 事件
				string _str_event = _json_jsonP2[IPCConst.JK_EVENT].ToString();
				// 错误
				int _int_error = -999;
				if (_json_jsonP2.ContainsKey(IPCConst.JK_ERROR))
				{
					_int_error = _json_jsonP2[IPCConst.JK_ERROR].ToObject<int>();
				}
				// 描述
				string _str_description = string.Empty;
				if (_json_jsonP2.ContainsKey(IPCConst.JK_DESCRIPTION))
				{
					_str_description = _json_jsonP2[IPCConst.JK_DESCRIPTION].ToString();
				}

				// The event string is compared exactly with the IPCConst keys; anything not listed
				// falls to the default branch.
				switch (_str_event)
				{
					// 控制端收到的远程控制发送
					case IPCConst.JK_LOCALIPC_REMOTECONTROLSEND:
						{
							// 自定义数据
							if (EVENT_SendData != null)
							{
								EVENT_SendData(_int_error, _str_description);
							}
						}
						break;
					// 被控端收到通知启动本机远控模式
					case IPCConst.JK_LOCALIPC_REMOTECONTROLSTARTED:
						{
							// 远程被控端
							if (_json_jsonP2.ContainsKey(IPCConst.JK_REMOTESTARTED) && _json_jsonP2.ContainsKey(IPCConst.JK_DATA))
							{
								// Runs only when both the started flag and data keys are present;
								// otherwise the message is ignored without a log. A missing field
								// inside data makes the indexer return null, and the exception is
								// logged by the outer catch.
								JObject _json_jsonP3 = _json_jsonP2[IPCConst.JK_DATA].ToObject<JObject>();

								// 自定义数据(数据结构要一致)
								int _val_int = _json_jsonP3[IPCConst.JK_INT].ToObject<int>();
								bool _val_bool = _json_jsonP3[IPCConst.JK_BOOL].ToObject<bool>();
								double _val_double = _json_jsonP3[IPCConst.JK_DOUBLE].ToObject<double>();
								string _val_string = _json_jsonP3[IPCConst.JK_STRING].ToString();
								if (EVENT_ReceiveData != null)
								{
									_SEND_DATA _sendData = new _SEND_DATA() { _int_value = _val_int, _bool_value = _val_bool, _double_value = _val_double, _string_value = _val_string };
									EVENT_ReceiveData(_int_error, _sendData);
								}
							}
						}
						break;
					// 启动被控端
					case IPCConst.JK_LOCALIPC_REMOTECONTROLEDSTARTED:
						{
							// 解析数据
							if(_json_jsonP2.ContainsKey(IPCConst.JK_DATA))
							{
								// A data object without the device ID key throws here before the
								// stored ID is changed.
								JObject _json_jsonP3 = _json_jsonP2[IPCConst.JK_DATA].ToObject<JObject>();
								// The stored ID is replaced before handlers run, so they can
								// already read DeviceIDControled.
								m_deviceIDControled = _json_jsonP3[IPCConst.JK_DEVICEID].ToString();

								if(EVENT_RemoteControlStarted != null)
								{
									EVENT_RemoteControlStarted(m_deviceIDControled);
								}
							}
							else
							{
								Log.WARN(IPCConst.WA134);
							}

							// Logged even when data was missing, in which case the earlier stored
							// ID, possibly empty, is shown.
							Log.INFO(string.Format(IPCConst.IN135, m_deviceIDControled));
						}
						break;
					// 关闭被控端
					case IPCConst.JK_LOCALIPC_REMOTECONTROLEDSTOPED:
						{
							string _str_deviceID =  string.Empty;

							// 解析数据
							if (_json_jsonP2.ContainsKey(IPCConst.JK_DATA))
							{
								// The stop handler gets the ID from the message, which need not
								// match the stored one.
								JObject _json_jsonP3 = _json_jsonP2[IPCConst.JK_DATA].ToObject<JObject>();
								_str_deviceID = _json_jsonP3[IPCConst.JK_DEVICEID].ToString();

								if (EVENT_RemoteControlStoped != null)
								{
									EVENT_RemoteControlStoped(_str_deviceID);
								}

								// Cleared only after the stop handlers run, so they still see the
								// old value through DeviceIDControled.
								m_deviceIDControled = string.Empty;
							}
							else
							{
								Log.WARN(IPCConst.WA136);
							}

							// When data was missing, the log shows an empty device ID and no
							// handler is called.
							Log.INFO(string.Format(IPCConst.IN137, _str_deviceID));
						}
						break;
					// 获取被控端提示(管理端显示或隐藏提示,回传值是否显示)
					case IPCConst.JK_LOCALIPC_GETPROMPTCONTROLED:
						{
							// 远程被控端
							bool _isRemotePrompt = false;
							if (_json_jsonP2.ContainsKey(IPCConst.JK_DATA))
							{
								JObject _json_jsonP3 = _json_jsonP2[IPCConst.JK_DATA].ToObject<JObject>();
								// The prompt value is lowercased before it is compared with
								// JV_PROMPT_SHOW; missing data leaves the result false, so the
								// handler is told the prompt is hidden.
								_isRemotePrompt = _json_jsonP3[IPCConst.JK_PROMPT].ToString().ToLower() == IPCConst.JV_PROMPT_SHOW;
							}

							// 自定义数据
							if (EVENT_RemoteControlGetPrompt != null)
							{
								EVENT_RemoteControlGetPrompt(_int_error, _isRemotePrompt, _str_description);
							}
						}
						break;
					// 设置被控端提示（管理端通知被控端进入远程控制提示）
					case IPCConst.JK_LOCALIPC_SETREMOTECONTROLEDPROMPT:
						{
							// 自定义数据
							if (EVENT_RemoteControlSetPrompt != null)
							{
								EVENT_RemoteControlSetPrompt(_int_error, _str_description);
							}
						}
						break;

					// 默认父类事件
					default:
						// Unhandled event keys get the raw string, not the parsed object, so the
						// base class parses it again.
						base.OnReceiveDataLocalIPC(recvData);
						break;
				}
			} 
			catch(Exception exc)
			{
				// Every exception, including invalid JSON, ends here and is only logged, so the
				// caller never sees a failure.
				Log.ERROR(IPCConst.ER138 + exc.ToString());
			}
		}

		/// <summary>
		/// 事件:远程控制启动(被控端)
		/// </summary>
		public event IPCRemoteControlStarted EVENT_RemoteControlStarted;

		/// <summary>
		/// 事件:远程控制关闭(管理端,主动关闭是通知对方；被动关闭是对方通知)
		/// </summary>
		public event IPCRemoteControlStoped EVENT_RemoteControlStoped;

		/// <summary>
		/// 事件:通知被控端显示或者关闭进入远程控制提示 (管理端操作,被控端返回错误值时,被控端不会执行指定操作)
		/// </summary>
		public event IPCRemoteControlSetPrompt EVENT_RemoteControlSetPrompt;
 
		/// <summary>
		/// 事件:通知管理端显示是否处于提示(被控端操作)
		/// </summary>
		public event IPCRemoteControlGetPrompt EVENT_RemoteControlGetPrompt;

		/// <summary>
		/// 事件:远控发送 
		/// </summary>
		public event IPCSendData EVENT_SendData;

		/// <summary>
		/// 事件:远控接收 
		/// </summary>
		public event IPCReceiveData EVENT_ReceiveData;
		 
		/// <summary>
		/// Written only by the controlled-started and controlled-stopped branches of the receive
		/// handler.
		/// </summary>
		private string m_deviceIDControled;
	}
}

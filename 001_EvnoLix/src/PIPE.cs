namespace EvnoLix
{
	using System; 
	using System.Linq;  
	using System.Text;
	using System.IO.Pipes;
	using System.IO;
	using System.Threading;
	using System.Security.Principal; 

	/// <summary>
	/// 命名管道通信(客户端,PIPE)
	/// </summary>
	public class PIPE
	{
		
		public PIPE()
		{
			m_pipeName = string.Empty;
			m_pipe = null;
			m_reader = null;
			m_writer = null;
			
			m_reader_worker = null;
			m_isReaderWorker = false;
		}

		~PIPE()
		{
			Disconnect();
		}

		/// <summary>
		/// 连接指定管道
		/// </summary>
		/// <param name="pipeName">管道名字</param>
		/// <param name="timeOut">超时时间(毫秒)</param>
		/// <returns>成功返回true,失败返回false</returns>
		public bool Connect(string pipeName, int timeOut = 3000)
		{
			Disconnect();
			try
			{
				// 参数PipeOptions.Asynchronous非常重要,如果参数是PipeOptions.None那么下列判定是没有意义的.pipe.IsConnected会一直是true.
				m_pipe = new NamedPipeClientStream(
					PIPECONST.PIPE_SERVER_NAME,
					pipeName,
					PipeDirection.InOut,
					PipeOptions.Asynchronous | PipeOptions.WriteThrough);

				// 连接服务器
				m_pipe.Connect(timeOut);  
				 
				// 设置读写
				m_reader = new BinaryReader(m_pipe); 
				// Outgoing text is little-endian UTF-16 without a byte order mark, matching the
				// Encoding.Unicode bytes that WriteStream frames and the reader decodes.
				m_writer = new BinaryWriter(m_pipe, new UnicodeEncoding(false, false));
			}
			catch (TimeoutException exc)
			{
				Log.ERROR(PIPELOG.ER236 + exc.ToString());
				return false;
			}
			catch (Exception exc)
			{
				Log.ERROR(PIPELOG.ER237 + exc.ToString());
				return false;
			}

			// 记录信息 
			m_pipeName = pipeName; 

			// 启动读线程
			m_isReaderWorker = true;
			m_reader_worker = new Thread(ProcReaderStream);
			m_reader_worker.IsBackground = true;
			m_reader_worker.Start();
			if (EventConnected != null)
				EventConnected();  
			return true;
		}

		/// <summary>
		/// 断开管道
		/// </summary>
		public void Disconnect()
		{
			// Cleared before the streams are closed, so the reader loop stops at its next check
			// instead of retrying on a dead pipe.
			m_isReaderWorker = false; 

			// The reader, writer and stream are closed whether or not the pipe is still connected.
			// After a failed Connect only the stream is there.
			if (m_pipe != null)
			{
				// 关闭管道.
				m_reader?.Close();
				m_reader?.Dispose();
				
				m_writer?.Close();
				m_writer?.Dispose();
				
				m_pipe.Close();
				m_pipe.Dispose();  
			}
			 
			// 初始化
			m_pipeName = string.Empty;

			m_reader = null;
			m_writer = null;
			m_pipe = null;
 
		}

		/// <summary>
		/// 判断连接
		/// </summary>
		/// <returns>是否已经连接</returns>
		public bool IsConnected()
		{
			// 需要用到管道:PipeOptions.Asynchronous才有意义.
			return (m_pipe != null && m_pipe.IsConnected);
		}

		/// <summary>
		/// 写数据(写入的数据前包含两个长度标记)
		/// |4字节描述字符数|4字节描述字节数|Unicode文本数据|
		/// </summary>
		/// <param name="data">要写入的字符串</param>
		/// <returns>成功返回true,否则返回false(管道关闭才会导致失败)</returns>
		public bool WriteStream(string data)
		{
			if ((string.IsNullOrEmpty(data)))
			{
				Log.WARN(PIPELOG.WA238);
				return false;
			}

			try
			{
				// 数据转换为字节流
				int _int_jsonLength = data.Length;
				// Frame header: first int is the character count, second is the byte count. For
				// "ab" that is 2 then 4, followed by 4 bytes of UTF-16 text.
				byte[] _byte_len = BitConverter.GetBytes(_int_jsonLength);
				byte[] _byte_byteLen = BitConverter.GetBytes(_int_jsonLength * 2);
				byte[] _byte_jsonData = Encoding.Unicode.GetBytes(data);
				byte[] _byte_sendData = _byte_len.Concat(_byte_byteLen).Concat(_byte_jsonData).ToArray();

				// Header and body go out in one Write call so the reader never sees a header
				// without its payload.
				m_writer.Write(_byte_sendData);
			}
			catch (ObjectDisposedException exc)
			{
				// A disposed pipe cannot recover, so subscribers are told to disconnect and
				// reconnect from scratch; other exceptions only return false.
				Log.ERROR(PIPELOG.ER239 + exc.ToString());

				// 一旦管道对象释放,就通知断开,以便重新完整连接
				if (EventDisconnted != null)
					EventDisconnted();
				return false;
			}
			catch (Exception exc)
			{
				Log.ERROR(PIPELOG.ER240 + exc.ToString());
				return false;
			}

			return true; 
		}

		/// <summary>
		/// 读线程(读线程一般工作,线程结束就是管道关闭或通信结束)
		/// </summary>
		private void ProcReaderStream()
		{
			int _from = 0; // 开始偏移
			int _length = 0;
			byte[] _byte_data = null;
			// Runs until Disconnect clears the flag, a closed pipe is seen, a negative length
			// arrives, the stream ends, or the pipe is disposed. Each of these raises
			// EventDisconnted once after the loop.
			while (m_isReaderWorker)
			{
				try
				{
					// 判断管道连接状态是必须的
					if (IsConnected() == false)
					{
						Log.ERROR(PIPELOG.ER241);
						break;
					}

					// 读取要处理的数据长度
					if (m_reader.ReadInt32() > 0)
					{ 
						_from = 0;
						// The second int is the byte count that governs the read, e.g. 4 for two
						// UTF-16 characters.
						_length = BitConverter.ToInt32(m_reader.ReadBytes(4), 0);
						if (_length < 0)
						{
							Log.ERROR(PIPELOG.ER242 + _length.ToString());
							break;
						}

						// [1]读取数据(按实际到达的数据分块读取)
						using (MemoryStream _stream = new MemoryStream())
						{
							while (_from < _length)
							{
								// Reads at most 4096 bytes at a time. ReadBytes returns fewer
								// bytes, or none, when the stream ends, so an empty result ends
								// the loop instead of spinning.
								byte[] _byte_temp = m_reader.ReadBytes(Math.Min(_length - _from, 4096));
								if (_byte_temp.Length == 0)
									break;
								_stream.Write(_byte_temp, 0, _byte_temp.Length);
								_from += _byte_temp.Length; 
							}
							_byte_data = _stream.ToArray();
						}

						// A short body means the pipe closed mid-frame. The partial data is
						// discarded rather than decoded.
						if (_from < _length)
						{
							Log.ERROR(PIPELOG.ER241);
							break;
						}

						if (EventDataReceived != null)
							EventDataReceived(Encoding.Unicode.GetString(_byte_data));
					}
				}
				catch (Exception exc) when (exc is ObjectDisposedException || exc is EndOfStreamException)
				{ 
					Log.ERROR(PIPELOG.ER242 + exc.ToString());
					break;
				}
				catch (Exception exc)
				{
					// Any other error is logged and the loop goes on to the next frame, so one
					// malformed read does not end the connection. The end of the stream (the
					// server went away) and a disposed pipe end the loop above.
					Log.ERROR(PIPELOG.ER242 + exc.ToString());
				}
			}

			// Raised on the reader thread, not on the caller's thread.
			if (EventDisconnted != null)
				EventDisconnted();
		}

		/// <summary>
		/// 事件:连接
		/// </summary>
		public event PipeConnectionHandler EventConnected;

		/// <summary>
		/// 事件:断开
		/// </summary>
		public event PipeConnectionHandler EventDisconnted;

		/// <summary>
		/// 事件:数据处理
		/// </summary>
		public event PileMessageHandler EventDataReceived;


		private string m_pipeName;
		 
		private NamedPipeClientStream m_pipe;
		private BinaryReader m_reader;
		private BinaryWriter m_writer;
		 
		private Thread m_reader_worker;
		private bool m_isReaderWorker;
	}
}

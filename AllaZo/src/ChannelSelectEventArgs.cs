/*
 * Packages a channel with the InputData row that owns it; InputData sends these from its
 * checkboxes when the selection changes and on mouse hover.
 */
using System;

namespace AllaZo
{
  /// <summary>
  /// Summary description for ChannelSelectEventArgs.
  /// </summary>
  public class ChannelSelectEventArgs : System.EventArgs
     {
	private Channel _channel;
  	private InputData _data;
  	public Channel channel
  	{
    		get
    		{
      			return _channel;
    		}
  	}
  	public InputData data
  	{
    		get
    		{
      			return _data;
    		}
  	}
  	public ChannelSelectEventArgs(Channel chan,InputData data)
  	{
    		_channel = chan;
    		_data = data;
  	}
	}
}

/*
 * Shows one notification at a time in a bar that slides down from the top of the screen, waits,
 * and slides back up. Callers queue messages through AddMessageToQueue; message objects come from
 * a pool and go back to it after their exit animation. Update must be called every frame with the
 * elapsed time. While it is idle it takes the oldest queued message, lays out the badge and text,
 * and starts the slide; otherwise it advances the current message through the Appearing, Showing
 * and Disappearing states.
 */
using System.Collections.Generic;
using UnityEngine;

public class MessageBar : FContainer
{
	private enum MessageStates
	{
		Appearing,
		Showing,
		Disappearing
	}

	private class Message
	{
		public string header;

		public string text;

		public string badgeElement;

		public float badgeScale;

		public string challengeId;

		public float time;

		public MessageStates state;

		public float progress;
	}

	/// <summary>
	/// Created on first access to instance and cleared by Destroy, so the next access builds a
	/// fresh bar.
	/// </summary>
	private static MessageBar _instance;

	private FSliceSprite _background;

	private FSpacer _spacerMain;

	private FSprite _badge;

	private FSpacer _spacerText;

	private FLabel _labelHeader;

	private FLabelWrap _labelText;

	/// <summary>
	/// The pool starts empty and creates Message objects as they are needed.
	/// </summary>
	private ObjectPool<Message> _messagePool = new ObjectPool<Message>(() => new Message(), 0);

	private List<Message> _messageQueue = new List<Message>();

	private Message _message;

	private float _startY;

	private float _endY;

	public Color headerColor = Color.yellow;

	public Color textColor = Color.white;

	public static MessageBar instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new MessageBar();
			}
			return _instance;
		}
	}

	private MessageBar()
	{
		_spacerMain = new FSpacer(FSpacerType.Horizontal, false);
		_spacerMain.autoUpdate = false;
		_spacerMain.marginBottom = Defines.GUI_SPACING;
		_spacerMain.marginTop = Defines.GUI_SPACING;
		_background = new FSliceSprite("Blank", Futile.screen.width, 100f, 0f, 30f, 0f, 30f);
		_background.color = Color.black;
		_background.alpha = 0.5f;
		_spacerMain.AddStaticChild(_background);
		_badge = new FSprite("Blank");
		_spacerMain.AddChild(_badge);
		_spacerText = new FSpacer(FSpacerType.Vertical, false);
		_spacerText.autoUpdate = false;
		_spacerText.spacing = Defines.GUI_SPACING;
		_spacerMain.AddChild(_spacerText);
		_labelHeader = new FLabel("Font", "TEMP");
		_labelHeader.color = Defines.HEADER_TEXT_COLOR;
		_labelHeader.anchorX = 0f;
		_spacerText.AddChild(_labelHeader);
		FTextParams textParams = new FTextParams();
		textParams.lineHeightOffset = 0f;
		_labelText = new FLabelWrap("Font", "TEMP", Futile.screen.width, textParams);
		_labelText.anchorX = 0f;
		_spacerText.AddChild(_labelText);
	}

	public void Destroy()
	{
		RemoveFromContainer();
		_instance = null;
	}

	public bool IsMessageOpen()
	{
		// A message that is sliding away already counts as closed.
		return _message != null && (_message.state == MessageStates.Appearing || _message.state == MessageStates.Showing);
	}

	public int GetQueueLength()
	{
		return _messageQueue.Count;
	}

	public void AddMessageToQueue(string header, string text, string badgeElement, float badgeScale, float time = 3f)
	{
		Message message = _messagePool.GetObject();
		message.header = header;
		message.text = text;
		message.badgeElement = badgeElement;
		message.badgeScale = badgeScale;
		// Every field is reset because pooled Message objects are reused and would otherwise carry
		// the previous message's values.
		message.challengeId = null;
		message.time = time;
		message.state = MessageStates.Appearing;
		message.progress = 0f;
		_messageQueue.Add(message);
	}

	public void Update(float time)
	{
		if (_message != null)
		{
			switch (_message.state)
			{
			case MessageStates.Appearing:
				// Progress rises at five units per second, so each slide lasts 0.2 s; at 0.05 s
				// per frame it reaches 1 after four frames.
				_message.progress += time * 5f;
				y = Mathf.Lerp(_startY, _endY, NMMath.EaseOutSine(_message.progress));
				if (_message.progress >= 1f)
				{
					_message.state = MessageStates.Showing;
					_message.progress = 0f;
				}
				break;
			case MessageStates.Showing:
				// The display time counts down in seconds, 3 by default, before the exit slide
				// begins.
				_message.time -= time;
				y = _endY;
				if (_message.time <= 0f)
				{
					_message.state = MessageStates.Disappearing;
					_message.progress = 0f;
				}
				break;
			case MessageStates.Disappearing:
				_message.progress += time * 5f;
				y = Mathf.Lerp(_endY, _startY, NMMath.EaseInSine(_message.progress));
				if (_message.progress >= 1f)
				{
					// The content is detached while the bar is idle and attached again when the
					// next message starts.
					_spacerMain.RemoveFromContainer();
					_messagePool.PutObject(_message);
					_message = null;
				}
				break;
			}
		}
		else
		{
			if (_messageQueue.Count <= 0)
			{
				return;
			}
			// Messages are shown in the order they were queued.
			_message = _messageQueue[0];
			_messageQueue.Remove(_message);
			AddChild(_spacerMain);
			_badge.SetElementByName(_message.badgeElement);
			_badge.scale = _message.badgeScale;
			// The text column gets what remains beside the badge; e.g. screen 320, badge 40 and
			// GUI_SPACING 4 give 320 - 40 - 12 - 5 = 263.
			float textWidth = Futile.screen.width - _badge.width - Defines.GUI_SPACING * 3f - 5f;
			_labelText.maxLineWidth = textWidth;
			_labelText.text = _message.text;
			_labelHeader.text = _message.header;
			_spacerText.UpdatePositions();
			_spacerText.width = textWidth;
			// Both labels are anchored on their left edge, so this aligns them 5 units inside the
			// left edge of the text column.
			_labelText.x = -_spacerText.width * 0.5f + 5f;
			_labelHeader.x = -_spacerText.width * 0.5f + 5f;
			_labelText.y += 3f;
			_labelHeader.y += 3f;
			_spacerMain.UpdatePositions();
			// Places the text column just to the right of the badge, separated by one GUI_SPACING.
			_spacerText.x = _badge.x + _badge.width * 0.5f + _spacerText.width * 0.5f + Defines.GUI_SPACING;
			_background.width = Futile.screen.width;
			_background.height = _spacerMain.height;
			_startY = Futile.screen.halfHeight;
			// The bar slides from halfHeight down by half its height; e.g. halfHeight 240 and a
			// bar height of 80 give a move from 240 to 200.
			_endY = Futile.screen.halfHeight - _background.height * 0.5f;
			y = _startY;
		}
	}
}

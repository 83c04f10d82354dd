/*
 * On-screen chat keyboard that shows recent multiplayer chat on a fixed set of TextMesh rows and
 * sends typed text through the MultiplayerSession. FillChatLines runs when the keyboard is enabled
 * and again on each received message, wrapping the session's chat lines to fit the rows.
 * OnSwitchInputOnlyChat swaps between this keyboard and its paired input-only variant.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ChatScreenKeyboard : MUI_ScreenKeyboard
{
	public TextMesh[] chatLines;

	public bool inputLineOnly;

	public ChatScreenKeyboard switchToKeyboard;

	[NonSerialized]
	public static bool showInputOnlyKeyboard;

	public override void Awake()
	{
		base.Awake();
		int i = 0;
		int length = chatLines.Length;
		while (i < length)
		{
			chatLines[i].text = string.Empty;
			i++;
		}
		if (inputLineOnly)
		{
			errorMissingButtons = false;
		}
	}

	public override void CloseKeyboard()
	{
		// Trailing line characters are trimmed first, so input made only of them sends nothing;
		// the input field is cleared in every case.
		string text = TrimEndLineCharacters(inputText.text);
		if (text.Length > 0)
		{
			text = MultiplayerSession.FilterBadWordChat(text);
			SendChat(text);
		}
		inputText.SetText(string.Empty, 0);
	}

	public override void OnEnable()
	{
		base.OnEnable();
		if (inputLineOnly)
		{
			inputText.SetAllowInputInScreenKeyboard();
		}
		// Keyboard input is turned on unless this is the input-only variant running on a device
		// with a native touch keyboard.
		if (!inputLineOnly || !TouchScreenKeyboard.isSupported)
		{
			inputText.SetKeyboardInputActive(true);
		}
		FillChatLines();
	}

	public override void OnSwitchInputOnlyChat()
	{
		base.gameObject.SetActive(false);
		switchToKeyboard.gameObject.SetActive(true);
		// The static flag records whether the keyboard now shown is the input-only one.
		showInputOnlyKeyboard = switchToKeyboard.inputLineOnly;
	}

	public static void PrepareWrappedChatLines(TextMesh textLB, int maxLines, List<string> chatLines, List<string> wrappedLines)
	{
		wrappedLines.Clear();
		string savedText = textLB.text;
		// Walks messages from newest to oldest and inserts each row at the front, so the list ends
		// up oldest first and, once maxLines is reached, the oldest rows are dropped. E.g. with
		// maxLines 3, newest wrapping to a/b and the previous one to c/d, the result is " d", "a",
		// " b".
		for (int line = chatLines.Count - 1; line >= 0 && wrappedLines.Count < maxLines; line--)
		{
			textLB.text = chatLines[line];
			// After TextChanged is sent to the measuring mesh, the wrapped rows are read back by
			// splitting its text at newlines.
			textLB.gameObject.SendMessage("TextChanged");
			string[] parts = textLB.text.Split("\n"[0]);
			for (int part = parts.Length - 1; part >= 0 && wrappedLines.Count < maxLines; part--)
			{
				// Continuation rows of a wrapped message are indented by one space.
				if (part > 0)
				{
					wrappedLines.Insert(0, " " + parts[part]);
				}
				else
				{
					wrappedLines.Insert(0, parts[part]);
				}
			}
		}
		// The first chat row doubles as the measuring mesh, so its own text is restored
		// afterwards.
		textLB.text = savedText;
		textLB.gameObject.SendMessage("TextChanged");
	}

	public override void FillChatLines()
	{
		if (chatLines.Length == 0)
		{
			return;
		}
		List<string> lines = GetChatLines();
		List<string> wrapped = new List<string>();
		int i = 0;
		if (lines != null)
		{
			// The first row measures wrapping. Rows past the wrapped lines are cleared, and so are
			// all rows when there is no session.
			PrepareWrappedChatLines(chatLines[0], chatLines.Length, lines, wrapped);
			for (; i < wrapped.Count && i < chatLines.Length; i++)
			{
				chatLines[i].text = wrapped[i];
			}
		}
		for (; i < chatLines.Length; i++)
		{
			chatLines[i].text = string.Empty;
		}
	}

	public override void OnReceivedMultiplayerChat()
	{
		FillChatLines();
	}

	public override void SendChat(string chatText)
	{
		if (MultiplayerSession.instance) MultiplayerSession.instance.SendChat(chatText);
	}

	public override List<string> GetChatLines()
	{
		return MultiplayerSession.instance ? MultiplayerSession.instance.GetChatLines() : null;
	}
}

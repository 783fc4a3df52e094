// The host's part: starts on MainMenu, reads the frames and the physics' messages from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	static Vector3 _mousePosition;

	public static void Main()
	{
		Start();
		string line;
		// Reading stops at the end of input, or as soon as a frame has set QuitCalled.
		while (!Engine.QuitCalled && (line = Console.ReadLine()) != null)
			Run(line);
	}

	public static void Start()
	{
		_mousePosition = Vector3.zero;
		Scenes.Register();
		// Engine.Frame runs no script yet because no object exists; a pending level is only built
		// at the end of a frame, so any script it creates gets Start on a later frame.
		Application.LoadLevel("MainMenu");
		Engine.Frame();
	}

	// One line of input: a physics' message, show, or a frame with what is held during it
	public static void Run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// No words gives null here, so a blank line falls through and runs as one frame with
		// nothing held.
		switch (words.FirstOrDefault())
		{
			case "enter":
			case "exit":
				// Each side gets the message with the other's collider, e.g. "enter
				// Player/FeetCollider Floor" tells FeetCollider, and Player, which holds the
				// rigidbody, about Floor's box, and tells Floor about FeetCollider's box.
				string message = words[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit";
				GameObject a = Find(words[1]), b = Find(words[2]);
				Deliver(a, message, b.collider);
				Deliver(b, message, a.collider);
				return;
			case "hit":
				GameObject self = Find(words[1]);
				// The format is "hit self other nx ny nz": the normal comes from the fourth to
				// sixth words, and only self is told, with other as the collision's object.
				ContactPoint contact = new ContactPoint { normal = Vector(words, 3), thisCollider = self.collider };
				Deliver(self, "OnCollisionEnter", new Collision { gameObject = Find(words[2]), contacts = new[] { contact } });
				return;
			case "break":
				HingeJoint joint = Find(words[1]).GetComponent<HingeJoint>();
				// Destroy only queues the joint until the frame ends, so the next line can still
				// read its object and breakForce.
				UnityEngine.Object.Destroy(joint);
				joint.gameObject.SendMessage("OnJointBreak", joint.breakForce);
				return;
			case "move":
				Find(words[1]).transform.position = Vector(words, 2);
				return;
			case "show":
				// Cuts the word "show" off the trimmed line; an empty prefix matches every active
				// object.
				Show(line.Trim().Substring(4).Trim());
				return;
		}

		int repeat = 1;
		// A leading count repeats the frame: "3 x=2" gives three frames, each with the mouse x
		// axis at 2; zero or a negative count runs no frame.
		if (words.Length > 0 && int.TryParse(words[0], out int count))
		{
			repeat = count;
			words = words.Skip(1).ToArray();
		}
		List<KeyCode> held = new List<KeyCode>();
		float x = 0, y = 0, wheel = 0;
		// Words set the axes ("x=", "y=", "wheel=") or the pointer ("@x,y" in pixels); any other
		// word must name a KeyCode member, matched case-sensitively, or Enum.Parse throws.
		foreach (string word in words)
		{
			if (word.StartsWith("x="))
				x = Number(word.Substring(2));
			else if (word.StartsWith("y="))
				y = Number(word.Substring(2));
			else if (word.StartsWith("wheel="))
				wheel = Number(word.Substring(6));
			else if (word.StartsWith("@"))
			{
				string[] pixel = word.Substring(1).Split(',');
				_mousePosition = new Vector3(Number(pixel[0]), Number(pixel[1]), 0);
			}
			else
				held.Add(Enum.Parse<KeyCode>(word));
		}
		for (int i = 0; i < repeat && !Engine.QuitCalled; i++)
		{
			// Input is set again before each repeated frame, so every repeat sees the same keys
			// and axes.
			Engine.SetInput(held, x, y, wheel, _mousePosition);
			Engine.Frame();
			// Quit is printed only once, since the loop condition then stops the remaining
			// repeats.
			if (Engine.QuitCalled)
				Console.WriteLine("Quit");
		}
	}

	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	static Vector3 Vector(string[] words, int first)
	{
		return new Vector3(Number(words[first]), Number(words[first + 1]), Number(words[first + 2]));
	}

	static string Path(GameObject obj)
	{
		// Builds the slash path from the root down, e.g. "Player/Main Camera/HUD".
		return obj.transform.parent == null ? obj.name : Path(obj.transform.parent.gameObject) + "/" + obj.name;
	}

	// An object by its path, or by the end of its path
	public static GameObject Find(string name)
	{
		// An exact path wins. Otherwise the first object in creation order whose path ends in "/"
		// plus the name is used, so "HUD" finds "Player/Main Camera/HUD". First throws when
		// nothing matches.
		return Engine.LiveObjects.FirstOrDefault(o => Path(o) == name)
			?? Engine.LiveObjects.First(o => Path(o).EndsWith("/" + name));
	}

	// A message goes to the object, and to the parent that holds its rigidbody
	static void Deliver(GameObject obj, string message, object value)
	{
		obj.SendMessage(message, value);
		// An object with its own rigidbody gets the message once. Otherwise the nearest ancestor
		// holding one gets a copy too, and no higher ancestor does.
		if (obj.rigidbody)
			return;
		for (Transform t = obj.transform.parent; t != null; t = t.parent)
			if (t.rigidbody)
			{
				t.gameObject.SendMessage(message, value);
				return;
			}
	}

	static string Format(Vector3 v)
	{
		return string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", v.x, v.y, v.z);
	}

	// The level, time and timeScale, then each active object whose path starts with the prefix
	static void Show(string prefix)
	{
		Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} time {1:0.00} timeScale {2}", Application.loadedLevelName, Time.time, Time.timeScale));
		foreach (GameObject obj in Engine.LiveObjects.Where(o => o.activeInHierarchy && Path(o).StartsWith(prefix)))
		{
			string text = Path(obj) + " pos " + Format(obj.transform.position) + " rot " + Format(obj.transform.eulerAngles);
			Renderer renderer = obj.renderer;
			// When the material has a texture, its name is shown in place of the colour.
			if (renderer && renderer.material.mainTexture != null)
				text += " tex " + renderer.material.mainTexture.name;
			else if (renderer)
				text += string.Format(CultureInfo.InvariantCulture, " colour ({0:0.00}, {1:0.00}, {2:0.00})", renderer.material.color.r, renderer.material.color.g, renderer.material.color.b);
			Rigidbody body = obj.rigidbody;
			if (body)
				text += " vel " + Format(body.velocity) + " spin " + Format(body.angularVelocity) + (body.isKinematic ? " kinematic" : "");
			// Bounciness is listed only when it differs from zero.
			if (obj.collider && obj.collider.material.bounciness != 0)
				text += " bounce " + obj.collider.material.bounciness.ToString(CultureInfo.InvariantCulture);
			Animation animation = obj.GetComponent<Animation>();
			if (animation)
				foreach (AnimationState state in animation)
					text += string.Format(CultureInfo.InvariantCulture, " anim {0} {1:0.00}", state.name, state.time);
			HingeJoint joint = obj.GetComponent<HingeJoint>();
			if (joint)
				text += " joint " + (joint.connectedBody ? joint.connectedBody.name : "world");
			Console.WriteLine(text);
		}
	}
}

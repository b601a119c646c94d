// Stands in for the engine's host program: creates the first game object with MainUpdate, runs a
// frame every 20 ms and prints the frame's GUI labels, and "[image NAME]" for each texture it
// draws, when they change. A "click X Y" line on standard input clicks the screen at X Y; end of
// input or Ctrl+C quits.
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using EVVONEX.Core;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        private static volatile bool quit = false;

        public static void Main(string[] args)
        {
            Application.persistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "persistent");
            Console.CancelKeyPress += OnCancel;
            Thread input = new Thread(ReadInput);
            input.IsBackground = true;
            input.Start();

            new GameObject("MainUpdate").AddComponent<MainUpdate>();
            string lastFrame = null;
            while (!quit)
            {
                EngineLoop.Step();
                string frame = string.Join("\n", GUI.FrameLabels);
                foreach (Texture image in GUI.FrameTextures)
                {
                    frame += "\n[image " + image.name + "]";
                }
                if (frame != lastFrame)
                {
                    Console.WriteLine("--\n" + frame);
                    lastFrame = frame;
                }
                Thread.Sleep(20);
            }
            EngineLoop.Quit();
        }

        private static void OnCancel(object sender, ConsoleCancelEventArgs e)
        {
            e.Cancel = true;
            quit = true;
        }

        private static void ReadInput()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Trim().Split(' ');
                if (words.Length == 3 && words[0] == "click")
                {
                    GUI.QueueClick(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
                }
            }
            quit = true;
        }
    }
}

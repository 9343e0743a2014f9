/*
 * Serves single frames and metadata for video files by running the ffmpeg executable in the
 * application's startup folder. GetFrame has ffmpeg write one frame at a given time into a
 * temporary bitmap, then loads it into memory before the temporary file is disposed. GetVideoInfo
 * first checks the file exists through VideoFile, then runs ffmpeg with only an input argument and
 * pulls the duration, bit rate, stream lines and dimensions out of its error-stream text with
 * regular expressions. The adapter exports this synchronous service as IVideoService through MEF
 * by wrapping it in VideoServiceAdapter.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media.Imaging;
using System.ComponentModel.Composition;
using Galmeria.DotNetExtras.IO;
using Galmeria.VideoFrameExplorer.FFMpeg;
using Galmeria.VideoFrameExplorer.Video;

namespace Galmeria.VideoFrameExplorer.Video.FFmpeg
{
	[Export(typeof(IVideoService))]
	public class FFmpegVideoServiceAdapter : VideoServiceAdapter
	{
		public FFmpegVideoServiceAdapter()
			: base(new FFmpegVideoService())
		{

		}
	}

	public class FFmpegVideoService : ISyncVideoService
	{		
		private static readonly string FFMpegPath = PathHelper.StartupPath.CombineAsPath("ffmpeg.exe");

		public class VideoFile
		{
			#region Properties
			private string _Path;
			public string Path
			{
				get { return _Path; }
				set { _Path = value; }
			}
			public bool infoGathered { get; set; }
			#endregion

			public VideoFile(string path)
			{
				_Path = path;
				Initialize();
			}

			/// <summary>
			/// Throws when the path is null, empty or names no existing file, so any constructed
			/// VideoFile points at a file present at that moment.
			/// </summary>
			private void Initialize()
			{
				infoGathered = false;
				if (string.IsNullOrEmpty(_Path))
				{
					throw new Exception("Could not find the location of the video file");
				}
				else if (!File.Exists(_Path))
				{
					throw new Exception("The video file " + _Path + " does not exist.");
				}
			}
		}

		private string GetCommandLine(string path, TimeSpan duration, string tempFileName)
		{
			// The TimeSpan uses its default text form, so 65.5 seconds becomes "-ss
			// 00:01:05.5000000"; one image2 frame is written to the temporary path.
			return string.Format("-i \"{0}\" -ss {1} -vframes 1 -f image2 \"{2}\"", path, duration, tempFileName);
		}

		public BitmapImage GetFrame(string filePath, TimeSpan timeSpan)
		{
			using (var tempFile = TempFile.WithExtension("bmp"))
			{
				if (!File.Exists(FFMpegPath))
				{
					throw new FileNotFoundException("Cannot find ffmpeg tool: " + FFMpegPath);
				}

				var commandLine = GetCommandLine(filePath, timeSpan, tempFile.Path);

				var process = Process.Start(new ProcessStartInfo(FFMpegPath, commandLine)
				{
					WindowStyle = ProcessWindowStyle.Hidden,
					CreateNoWindow = true,
					UseShellExecute = false,
					WorkingDirectory = Path.GetDirectoryName(FFMpegPath),
					RedirectStandardInput = false,
					RedirectStandardOutput = true,
					RedirectStandardError = true,
				});
				// Idle priority lets frame extraction give way to other work on the machine.
				process.PriorityClass = ProcessPriorityClass.Idle;

				string lastErrorLine = String.Empty;

				// Only the last non-null error line is kept, and it becomes the exception message
				// when ffmpeg exits with a nonzero code.
				process.ErrorDataReceived += (o, args) =>
				{
					if (args.Data != null)
					{
						lastErrorLine = args.Data;						
					}
				};

				process.OutputDataReceived += (o, args) =>
				{					
				};

				// Both redirected streams are drained asynchronously, even though output is
				// discarded, so the child process does not stall on a full pipe before WaitForExit
				// returns.
				process.BeginOutputReadLine();
				process.BeginErrorReadLine();

				process.WaitForExit();

				if (process.ExitCode != 0)
				{
					process.Close();
					throw new Exception(lastErrorLine);
				}

				process.Close();				

				var image = new BitmapImage();

				using (var stream = File.OpenRead(tempFile.Path))
				{
					image.BeginInit();
					// OnLoad decodes the whole image inside EndInit, so the stream can close and
					// the temporary file can be deleted while the returned image stays usable.
					image.CacheOption = BitmapCacheOption.OnLoad;
					image.StreamSource = stream;
					image.EndInit();
				}

				return image;
			}
		}        		

		private string RunProcess(string Parameters)
		{
			ProcessStartInfo p1 = new ProcessStartInfo(FFMpegPath, Parameters);
			p1.UseShellExecute = false;
			p1.CreateNoWindow = true;
			p1.RedirectStandardOutput = true;
			p1.RedirectStandardError = true;

			string rString = null;
			StreamReader oStreamReader = null;
			try
			{
				Process proc = Process.Start(p1);
				// The error stream is read to the end before waiting for exit; any failure, such
				// as a missing executable, yields an empty string, so every later pattern simply
				// fails to match.
				oStreamReader = proc.StandardError;                    
				rString = oStreamReader.ReadToEnd();
				proc.WaitForExit();
				proc.Close();
			}
			catch (Exception)
			{
				rString = String.Empty;
			}
			finally
			{
				if (oStreamReader != null)
				{
					oStreamReader.Close();
					oStreamReader.Dispose();
				}
			}

			return rString;
		}

		public VideoInfo GetVideoInfo(string filePath)
		{
			// The constructor throws for a missing file before any process is started.
			VideoFile inputFile = new VideoFile(filePath);

			VideoInfo retInfo = GetVideoInfo(inputFile);
			retInfo.FilePath = inputFile.Path;
			return retInfo;
		}

		private VideoInfo GetVideoInfo(VideoFile input)
		{			
			VideoInfo retInfo = new VideoInfo();

			//Get info about the video
			string strParam = string.Format("-i \"{0}\"", input.Path);
			string strOutput = RunProcess(strParam);
			retInfo.RawInfo = strOutput;

			//Get the duration of the video
			Regex regex = new Regex("[D|d]uration:.((\\d|:|\\.)*)");
			Match m = regex.Match(retInfo.RawInfo);
			if (m.Success)
			{
				string dur = m.Groups[1].Value;
				string[] arrDur = dur.Split(new char[] { ':', '.' });
				// Duration is set only for the four-part form hours:minutes:seconds.fraction, the
				// fraction in hundredths of a second; any other form leaves it at its default.
				if (arrDur.Length == 4)
				{
					// For "01:02:03.45" the parts are 1, 2, 3 and 45, giving 1 h 2 min 3 s 450 ms.
					retInfo.Duration = new TimeSpan(0, Convert.ToInt16(arrDur[0]), Convert.ToInt16(arrDur[1]), Convert.ToInt16(arrDur[2]), Convert.ToInt16(arrDur[3]) * 10);
				}
			}

			//Get the bit rate
			regex = new Regex("[B|b]itrate:.((\\d|:)*)");
			// Only digits and colons are captured, so "bitrate: 1205 kb/s" gives 1205; a failed
			// parse leaves 0.
			m = regex.Match(retInfo.RawInfo);
			Double dBitrate = 0;
			if (m.Success)
			{
				Double.TryParse(m.Groups[1].Value, out dBitrate);
			}
			retInfo.BitRate = dBitrate;

			//Get the Audio Format
			regex = new Regex("[A|a]udio:.*");
			// The match runs from the first "Audio:" to the end of that line, since "." stops at a
			// newline.
			m = regex.Match(retInfo.RawInfo);
			if (m.Success)
			{
				retInfo.AudioFormat = m.Value;
			}

			//Get the Video Format
			regex = new Regex("[V|v]ideo:.*");
			m = regex.Match(retInfo.RawInfo);
			if (m.Success)
			{
				retInfo.VideoFormat = m.Value;
			}

			//get the dimensions of the video
			regex = new Regex(@"(\d{2,4})x(\d{2,4})");
			// The first pair of 2 to 4 digit numbers joined by "x" is taken, so "1280x720" sets
			// width 1280 and height 720.
			m = regex.Match(retInfo.RawInfo);
			if (m.Success)
			{
				Int32 width = 0;
				Int32 height = 0;
				Int32.TryParse(m.Groups[1].Value, out width);
				Int32.TryParse(m.Groups[2].Value, out height);
				retInfo.NaturalVideoWidth = width;
				retInfo.NaturalVideoHeight = height;
			}
						
			input.infoGathered = true;

			return retInfo;
		}		
	}
}

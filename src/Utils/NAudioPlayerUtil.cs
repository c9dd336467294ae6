/*
 * Plays one audio URL at a time through NAudio, so each Play call first stops and disposes the
 * previous device and reader. With loop set, a normal end rewinds and plays again; an end caused
 * by an error does not.
 */
using NAudio.Wave;

namespace ralrinia.Utils
{
    /// <summary>
    /// 试听播放器: one shared player, so a new audition stops the one before it.
    /// </summary>
    public class NAudioPlayerUtil
    {
        public static NAudioPlayerUtil Instance { get; } = new NAudioPlayerUtil();

        private IWavePlayer _device;

        private MediaFoundationReader _reader;

        private bool _loop;

        public void Play(string url, bool loop)
        {
            Stop();
            _loop = loop;
            _reader = new MediaFoundationReader(url);
            _device = new WaveOut();
            _device.PlaybackStopped += PlaybackStopped;
            _device.Init(_reader);
            _device.Play();
        }

        private void Stop()
        {
            if (_device != null)
            {
                // Unhooked before Stop, so stopping by hand does not fire the handler and restart
                // a looping sound.
                _device.PlaybackStopped -= PlaybackStopped;
                _device.Stop();
                _device.Dispose();
                _device = null;
            }
            _reader?.Dispose();
            _reader = null;
        }

        private void PlaybackStopped(object sender, StoppedEventArgs e)
        {
            if (_loop && e.Exception == null)
            {
                _reader.Position = 0;
                _device.Play();
            }
        }
    }
}

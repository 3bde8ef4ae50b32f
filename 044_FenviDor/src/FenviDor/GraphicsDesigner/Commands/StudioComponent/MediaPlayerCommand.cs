/*
 * Places a media player element when its menu item runs, with Run going through the static
 * DrawMediaPlayer to GraphDrawingService.DrawMediaPlayer; no arguments are passed and nothing is
 * returned.
 */
using System.Runtime.CompilerServices;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    public partial class MediaPlayerCommand : ICSharpCode.Core.AbstractMenuCommand
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Run()
        {
            MediaPlayerCommand.DrawMediaPlayer();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MediaPlayerCommand()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawMediaPlayer()
        {
            GraphDrawingService.DrawMediaPlayer();
        }
    }
}

/*
 * Declares the callback signature for handlers receiving a FilesCheckedEventArgs.
 */
namespace talveren
{
	public delegate void FilesCheckedEventHandler(object sender, FilesCheckedEventArgs e);
}

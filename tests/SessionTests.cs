namespace Whiteboard.Tests {}

namespace HotelOnlineStarter.Core.ContextMenu;

/// <summary>
///     The pages' context menu service (LoginPage and MainPage receive it). The pages open no context menu of their
///     own, so it has no members yet.
/// </summary>
public class ContextMenuService
{
}

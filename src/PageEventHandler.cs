/// <summary>
/// Handler for page events: Page.Shown and Page.Hidden, TransitionPage.TransitionInEnd and
/// TransitionPage.TransitionOutEnd. The page that raised the event is passed in.
/// </summary>
public delegate void PageEventHandler(Page page);

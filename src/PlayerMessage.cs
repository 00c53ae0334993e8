/// <summary>
/// Outgoing message to the server; TitleScreenMenuManager serialises it to JSON, with eventData as
/// plain text or nested JSON.
/// </summary>
public class PlayerMessage {
	public string status;
	public string type;
	public string eventData;

	public PlayerMessage() {
	}

	public PlayerMessage(string status, string type, string eventData) {
		this.status = status;
		this.type = type;
		this.eventData = eventData;
	}
}

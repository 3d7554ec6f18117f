/*
 * Builds tooltips from pooled text objects laid out top-down in rows. start_building sets the
 * width and recycles every text. add_text and its wrappers queue texts into the current row,
 * build_line places that row and moves min_y down, and space adds gaps. show_tip closes the last
 * row, sizes the background and positions the tooltip. show_quick_text is a separate single-text
 * path with its own background sprite. Texts move between the used and unused stacks, so repeated
 * tooltips reuse objects instead of instantiating new ones.
 */
using TMPro;
using UnityEngine;

public class GenericTooltip : Tooltip {
	const			float		default_fond_size			= 2.5F;
	public GenericTooltip self
	{
		get;
		private set;
	}
	void Awake() {
		self = this;
	}

	[SerializeField] TMP_Text	prefab;
	[SerializeField] SpriteRenderer		back;
	[SerializeField] Vector2	padding;
	[SerializeField] Vector2	quick_text_padding;
	[SerializeField] float		min_width = 4f;
	[SerializeField] Sprite		tip_back;
	[SerializeField] Sprite		quick_back;

	/// <summary>
	/// Layout state for the build in progress. min_y is the top of the next row, descending from
	/// max_y (0). line_height is the tallest text in the pending row.
	/// </summary>
	float	line_height;
	float	width;
	float	max_y;
	float	min_y;

	/// <summary>
	/// used holds the texts shown in the current tooltip; unused holds deactivated texts ready for
	/// get_text.
	/// </summary>
	System.Collections.Generic.Stack<TMP_Text>  unused = new System.Collections.Generic.Stack<TMP_Text>		();
	System.Collections.Generic.Stack<TMP_Text>  used	= new System.Collections.Generic.Stack<TMP_Text>	();
	System.Collections.Generic.List<TMP_Text>   line	= new System.Collections.Generic.List<TMP_Text>		();

	public void start_building (float width) {
		// Width is clamped up to min_width; for example, 2.5 becomes 4 with the default min_width.
		this.width				= Mathf.Max(min_width, width);
		line.Clear				();
		max_y					= 0;
		// Starts half the vertical padding below the top, matching the other half that show_tip
		// adds at the bottom.
		min_y					= -padding.y/2;
		line_height				= 0;
		back.sprite				= tip_back;
		clear					();
	}

	void clear () {
		while (used.Count > 0) {
			var item						= used.Pop();
			item							.gameObject.SetActive(false);
			unused.Push						(item);
		}
	}

	/// <summary>
	/// Measures text with a pooled object and returns it at once. This relies on get_text pushing
	/// onto used, so the Pop returns the same object. Unlike add_text, no width limit is applied.
	/// </summary>
	public Vector3 get_prefered_size(string msg, float font_size= default_fond_size, TextAlignmentOptions alignment = TextAlignmentOptions.Center
									, FontStyles style = FontStyles.Normal) {
		var text								= get_text();
		
		text.fontStyle = style;
		text.fontSize = font_size;
		text.alignment = alignment;
		text.text = msg;
		var size = text.GetPreferredValues(msg);
		text.gameObject.SetActive(false);
		unused.Push(used.Pop());
		return size;
	}

	/// <summary>
	/// Skips row layout: one centered text at the origin, with the background sized to the text
	/// plus quick_text_padding. The background sprite changes here, and start_building restores
	/// tip_back.
	/// </summary>
	public void show_quick_text(string message, Bounds other, Vector2 tip_pivot, Vector2 tip_origin) {
		back.sprite = quick_back;
		clear					();
		var text				= get_text	();
		text.text				= message;
		text.transform.localPosition = Vector3.zero;
		text.color				= Color.white;
		text.alignment			= TextAlignmentOptions.Center;
		text.fontStyle			= FontStyles.Normal;
		text.fontSize			= default_fond_size;
		var size				= text.GetPreferredValues(message);
		text.rectTransform.sizeDelta = size;
		back.size				= size + quick_text_padding;
		back.transform.localPosition = Vector3.zero;
		setup_position			(other, tip_pivot, tip_origin);
		show					();
	}

	public void add_header (string message, Color color) {
		add_text				(message, color, GM.parameters.header_size, TextAlignmentOptions.Center, FontStyles.Bold);
	}

	/// <summary>
	/// Label and number share one row, left- and right-aligned, because both calls pass new_line
	/// false. The row is closed by the next add, space or show_tip.
	/// </summary>
	public void add_price (double price) {
		add_text				(LocalController.get_string("default", "price"), GM.parameters.gold_color, 3, TextAlignmentOptions.Left, FontStyles.Bold, false);
		add_text				(Numbers.write_number(price), GM.parameters.gold_color, 3, TextAlignmentOptions.Right, FontStyles.Bold, false);
	}

	public void add_tip (string message) {
		add_text				(message, GM.parameters.tip_color, GM.parameters.tip_help_size, TextAlignmentOptions.Left);
	}

	public void add_text (string msg, Color color, float font_size= default_fond_size, TextAlignmentOptions alignment = TextAlignmentOptions.Center
						 , FontStyles style = FontStyles.Normal, bool new_line = true) {
		// Empty or null text is replaced with a placeholder so that the row still gets a height.
		if (string.IsNullOrEmpty(msg))
			msg					= "...";
		var text				= get_text();
		text.color				= color;
		text.text				= msg;
		text.fontStyle			= style;
		text.fontSize			= font_size;
		// Height is measured at the full tooltip width, not at the column width the row later
		// receives.
		var	text_size			= text.GetPreferredValues(msg, width, float.MaxValue);
		text.alignment			= alignment;
		line_height				= Mathf.Max(text_size.y, line_height);
		line					.Add(text);
		// With new_line false, the text waits in line and later texts join the same row.
		if (new_line)
			build_line			();
	}

	/// <summary>
	/// Closes any pending row first, so the gap falls below it.
	/// </summary>
	public void space (float value = 0.3f) {
		if (line.Count > 0)
		   build_line			();
		min_y					-= value;
	}

	/// <summary>
	/// Splits the width evenly among the row's texts and centers each one in its column, half the
	/// row height below min_y. For example, width 6 with two texts gives columns 3 wide, centered
	/// at x -1.5 and 1.5.
	/// </summary>
	void build_line () {
		var width_div			= width / line.Count;
		var height				= min_y - line_height/2;
		float x					= -width/2;
		for (var i = 0; i < line.Count; i++) {
			line[i].rectTransform.sizeDelta = new Vector2(width_div, line_height);
			var x_shift			= x + width_div * (i + 0.5F);
			line[i].transform.localPosition = new Vector3(x_shift, height, 0);
		}
		min_y					-= line_height;
		line_height				= 0;
		line					.Clear();
	}

	/// <summary>
	/// Height runs from max_y (0) down to min_y after the bottom half of the padding is added. For
	/// example, with padding.y 0.4 and rows totaling 2, min_y = -0.2 - 2 - 0.2 = -2.4, so the
	/// height is 2.4 and the background is centered at y -1.2.
	/// </summary>
	public void show_tip (Bounds other, Vector2 tip_pivot, Vector2 target_pivot) {
		if (line.Count > 0)
			build_line			();
		min_y					-= padding.y/2;
		var height				= max_y - min_y;
		back.size 				= new Vector2(width + padding.x, height);
		back.transform.localPosition = new Vector3(0, -height/2);
		setup_position			(other, tip_pivot, target_pivot);
		show					();
		
	}

	TMP_Text get_text () {
		// Instantiates only when the pool is empty. Each returned text is active and stays on used
		// until clear or get_prefered_size takes it back.
		var text				= unused.Count == 0 ? Instantiate(prefab, transform) : unused.Pop();
		text.gameObject			.SetActive(true);
		used					.Push(text);
		return					text;
	}
}

/*
 * Fills a SlotModel from a JSON text asset under slotconfig in Resources. Sections are read in a
 * fixed order because later ones depend on earlier ones. Replacements read reel strips and mark
 * types, while animations and payouts attach to marks already added. A missing asset leaves the
 * model untouched, and absent sections keep the model's defaults.
 */
using UnityEngine;
using OnePF;

public class SlotConfig
{
	SlotModel slotModel = null;

	public SlotConfig(SlotModel slotModel)
	{
		this.slotModel = slotModel;
	}

	public void ReadConfig(string name)
	{
		TextAsset conf = (TextAsset)Resources.Load("slotconfig/" + name, typeof(TextAsset));

        if (conf == null)
        {
            return;
        }

		JSON json = new JSON(conf.text);
        
        if (json.fields.ContainsKey("barabans"))
        {
            JSON[] barabans = json.ToArray<JSON>("barabans");

            // Reels replace the whole dictionary. The later sections add into the existing
            // dictionaries and skip ids already present, so the first entry wins.
            slotModel.barabans_info = new System.Collections.Generic.Dictionary<int, BarabanInfo>();
            for (int i = 0; i < barabans.Length; i++)
            {
                BarabanInfo binfo = new BarabanInfo();
                binfo.Parse(barabans[i]);
                // A repeated reel id throws on Add.
                slotModel.barabans_info.Add(binfo.id, binfo);
            }
        }



		
		
		if (json.fields.ContainsKey("marks"))
		{
			JSON[] marks = json.ToArray<JSON> ("marks");
			for (int i = 0; i < marks.Length; i++) {
				MarkInfo minfo = new MarkInfo (marks [i]);
				if (!slotModel.marks_info.ContainsKey (minfo.id))
				{
					slotModel.marks_info.Add (minfo.id, minfo);
				}
			}
		}

		if (json.fields.ContainsKey("extra_ads"))
			// extra ads
		{
            JSON[] extra_ads = json.ToArray<JSON>("extra_ads");
            for (int ad_id = 0; ad_id < extra_ads.Length; ad_id++)
            {
                // Throws if the mark id is not in marks_info or a reel id is not in barabans_info.
                // Only the first replacement per mark type is kept.
                ReplaceInfo ri = new ReplaceInfo(extra_ads[ad_id], slotModel.barabans_info, slotModel.marks_info);

                if (!(slotModel.replace_info.ContainsKey(ri.markType)))
                {
                    slotModel.replace_info.Add(ri.markType, ri);
                }
            }
        }

		if (json.fields.ContainsKey("marks_ex"))
			// extra marks
		{
            JSON[] marks_ex = json.ToArray<JSON>("marks_ex");
            for (int ex_id = 0; ex_id < marks_ex.Length; ex_id++)
            {
                // Extra marks go into a separate dictionary and never sit on strips; they enter
                // reels only through the spin's random insertion.
                MarkInfo minfo = new MarkInfo(marks_ex[ex_id]);

                if (!slotModel.ex_marks_info.ContainsKey(minfo.id))
                {
                    slotModel.ex_marks_info.Add(minfo.id, minfo);
                }
            }
        }

		if (json.fields.ContainsKey("animations")) {
			// animations
			JSON[] animations = json.ToArray<JSON> ("animations");
			for (int a_id = 0; a_id < animations.Length; a_id++) {
				AnimationInfo ainfo = new AnimationInfo (animations [a_id]);
				// Animations whose id matches no regular mark are dropped, and extra marks get
				// none here.
				if (slotModel.marks_info.ContainsKey (ainfo.id)) {
					slotModel.marks_info [ainfo.id].animationInfo = ainfo;
				}
			}
		}
		
		if (json.fields.ContainsKey("win_ration")) {
			//Ration for each mark
			JSON[] rations = json.ToArray<JSON> ("win_ration");
			for (int r_id = 0; r_id < rations.Length; r_id++) {
				// One payout table can attach to both a regular mark and an extra mark that share
				// its id.
				RationInfo rinfo = new RationInfo (rations [r_id]);
				if (slotModel.marks_info.ContainsKey (rinfo.id)) {
					slotModel.marks_info [rinfo.id].rationInfo = rinfo;
				}

				if (slotModel.ex_marks_info.ContainsKey (rinfo.id)) {
					slotModel.ex_marks_info [rinfo.id].rationInfo = rinfo;
				}
			}
		}

		if (json.fields.ContainsKey("lines"))
			// lines
		{
            JSON[] lines = json.ToArray<JSON>("lines");
            for (int l_id = 0; l_id < lines.Length; l_id++)
            {
                LineInfo lInfo = new LineInfo(lines[l_id]);
                if (!slotModel.lines_info.ContainsKey(lInfo.id))
                {
                    slotModel.lines_info.Add(lInfo.id, lInfo);
                }
            }

        }
        // Each of these three values overrides the model default: feedback 5, bigwin 17 and
        // megawin 50.
        if (json.fields.ContainsKey("feedback"))
        {
            slotModel.feedback = json.ToInt("feedback");
        }
        if (json.fields.ContainsKey("bigwin"))
        {
            slotModel.bigwin = json.ToInt("bigwin");
        }
        if (json.fields.ContainsKey("megawin"))
        {
            slotModel.megawin = json.ToInt("megawin");

        }

    }
}

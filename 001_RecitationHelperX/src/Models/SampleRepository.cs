/*
 * Supplies built-in content: a welcome recitation built once per process, and sample recitations
 * that ImportSamplesAsync adds to RecitationRepository. Importing walks the samples in order and
 * tags each one with the sample category. It skips any sample whose title, content, language and
 * category already match a stored recitation, saves the rest, and persists once at the end. On
 * macOS the introduction uses the longer text, and sample titles gain a prefix before the
 * duplicate check.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using static RecitationHelperX.Models.RecitationLanguage;
using static RecitationHelperX.Models.RecitationRepository;

namespace RecitationHelperX.Models
{
    public static class SampleRepository
    {
        /// <summary>
        /// Builds Introduction exactly once, the first time any member of the class is touched, and
        /// picks the text by platform.
        /// </summary>
        static SampleRepository()
        {
            string introductionText;
            // Compares against the literal "macOS", case-sensitively; every other platform, iOS
            // included, gets the shorter text.
            if (Device.RuntimePlatform == "macOS")
            {
                introductionText =
                    "把一段文字隔字或隔句设空，用大脑记忆力填空，然后对调设空的内容，再次填空……如此反复，可以激发和强化对这段文字的记忆，对背诵有很大的帮助。" + "\n\n" +
                    "现在，你不用自己动手遮盖要背诵的内容，把这份枯燥的活交给《背诵助手》吧！它可以用多种方式自动帮你设空，你只需对着设空后的文本不断地练习背诵，直至滚瓜烂熟，倒背如流。如果遇到想不起来的空，鼠标悬停即可显示答案。" + "\n\n\n" +
                    "问：为什么《背诵助手》能让背诵练习变得更高效？" + "\n\n" +
                    "答：回想一下我们平时是如何练习背诵的——通常，我们面对一篇完整的文本，一遍遍地朗读它，并且时不时地合上文本或将目光移开，尝试将所读位置之后的内容背诵出来，如果发现忘记了，就再看一眼，直至能够熟练背诵。每次你尝试往下背诵时，就相当于在给要背出的内容“设空”，然后调用你的记忆力进行“填空”，这就像在考试中做填空默写题一样。《背诵助手》可以将你录入的内容自动设空，让你在不用回避原文的情况下快速练习背诵。它可以在两个层次上设空：首先是字词层次上——通过细致地回忆每一个字词，你甚至可以做到不漏、不多、不错一字的原文背诵；其次是句子层次上——背诵过程中经常遇到的问题是背了上句，想不起下句，通过句子填空，能让你在脑海中快速建立起所有句子之间的顺序和关系，从而打通全文。《背诵助手》还支持设置设空的字词数和句数，以及两空之间隔开的字词数和句数，你还可以选择随机设空，这样，每次背诵都像是面对一道全新的填空题，让你在不知不觉中发现自己已经能够熟练背诵了。" + "\n\n\n" +
                    "问：如何使用《背诵助手》背诵中英文之外的其他语言的内容？" + "\n\n" +
                    "答：中文以字为基本单位，字与字之间不加空格；英文以单词为基本单位，单词与单词之间以空格分隔。《背诵助手》根据这种特点为这两种语言的内容进行字词设空。世界上的其他语言基本都可以归为这两类。虽然《背诵助手》只提供了“中文”和“英文”两种语言选项，但你可以为其他语言的内容选择同一类语言的选项，同样可以正常练习背诵。";
            }
            else
            {
                introductionText =
                    "把一段文字隔字或隔句设空，用大脑记忆力填空，然后对调设空的内容，再次填空……如此反复，可以激发和强化对这段文字的记忆，对背诵有很大的帮助。" + "\n\n" +
                    "现在，你不用自己动手遮盖要背诵的内容，把这份枯燥的活交给《背诵助手》吧！装在手机上，让你无论在地铁上还是图书馆里，都能随时随地练习背诵。" + "\n\n" +
                    "如果遇到想不起来的空，用手指点击即可显示答案。";
            }
            // The Id is a fresh GUID on every launch, so the introduction has no stable identity
            // across runs. Category and Language keep whatever Recitation defaults to.
            Introduction = new Recitation
            {
                Id = System.Guid.NewGuid().ToString(),
                Title = "欢迎使用《背诵助手》",
                Content = introductionText
            };
        }
        /// <summary>
        /// Get-only and set in the static constructor, so all callers in one process share the same
        /// instance.
        /// </summary>
        public static Recitation Introduction { get; }

        /// <summary>
        /// Each read builds a new list of new Recitation objects, so changes made to them
        /// (category, macOS title prefix) never carry over to the next read. On macOS a title
        /// therefore gets the prefix exactly once per ImportSamplesAsync call, never stacked.
        /// </summary>
        static List<Recitation> Samples => new List<Recitation>
        {
            new Recitation
            {
                // Samples set no Id, and only the last one sets Language, so the first three keep
                // Recitation's default language.
                Title = "春江花月夜 - 张若虚", Content =
                "春江潮水连海平，海上明月共潮生。\n滟滟随波千万里，何处春江无月明！\n江流宛转绕芳甸，月照花林皆似霰；\n空里流霜不觉飞，汀上白沙看不见。\n江天一色无纤尘，皎皎空中孤月轮。\n江畔何人初见月？江月何年初照人？\n人生代代无穷已，江月年年只相似。\n不知江月待何人，但见长江送流水。\n白云一片去悠悠，青枫浦上不胜愁。\n谁家今夜扁舟子？何处相思明月楼？\n可怜楼上月徘徊，应照离人妆镜台。\n玉户帘中卷不去，捣衣砧上拂还来。\n此时相望不相闻，愿逐月华流照君。\n鸿雁长飞光不度，鱼龙潜跃水成文。\n昨夜闲潭梦落花，可怜春半不还家。\n江水流春去欲尽，江潭落月复西斜。\n斜月沉沉藏海雾，碣石潇湘无限路。\n不知乘月几人归，落月摇情满江树。"
            },
            new Recitation
            {
                Title = "琵琶行 - 白居易", Content =
                "元和十年，余左迁九江郡司马。明年秋，送客湓浦口，闻舟中夜弹琵琶者。听其音，铮铮然有京都声。问其人，本长安倡女，尝学琵琶于穆、曹二善才。年长色衰，委身为贾人妇。遂命酒，使快弹数曲。曲罢悯然，自叙少小时欢乐事，今漂沦憔悴，转徒于江湖间。余出官二年，恬然自安，感斯人言，是夕始觉有迁谪意。因为长句，歌以赠之，凡六百一十六言。命曰《琵琶行》。" + "\n\n" + "浔阳江头夜送客，枫叶荻花秋瑟瑟。主人下马客在船，举酒欲饮无管弦。醉不成欢惨将别，别时茫茫江浸月。忽闻水上琵琶声，主人忘归客不发。寻声暗问弹者谁，琵琶声停欲语迟。移船相近邀相见，添酒回灯重开宴。千呼万唤始出来，犹抱琵琶半遮面。转轴拨弦三两声，未成曲调先有情。弦弦掩抑声声思，似诉平生不得志。低眉信手续续弹，说尽心中无限事。轻拢慢捻抹复挑，初为霓裳后六幺。大弦嘈嘈如急雨，小弦切切如私语。嘈嘈切切错杂弹，大珠小珠落玉盘。间关莺语花底滑，幽咽泉流冰下难。冰泉冷涩弦凝绝，凝绝不通声暂歇。别有幽愁暗恨生，此时无声胜有声。银瓶乍破水浆迸，铁骑突出刀枪鸣。曲终收拨当心画，四弦一声如裂帛。东船西舫悄无言，唯见江心秋月白。沉吟放拨插弦中，整顿衣裳起敛容。自言本是京城女，家在虾蟆陵下住。十三学得琵琶成，名属教坊第一部。曲罢曾教善才服，妆成每被秋娘妒。五陵年少争缠头，一曲红绡不知数。钿头银篦击节碎，血色罗裙翻酒污。今年欢笑复明年，秋月春风等闲度。弟走从军阿姨死，暮去朝来颜色故。门前冷落鞍马稀，老大嫁作商人妇。商人重利轻别离，前月浮梁买茶去。去来江口守空船，绕船月明江水寒。夜深忽梦少年事，梦啼妆泪红阑干。我闻琵琶已叹息，又闻此语重唧唧。同是天涯沦落人，相逢何必曾相识。我从去年辞帝京，谪居卧病浔阳城。浔阳地僻无音乐，终岁不闻丝竹声。住近湓江地低湿，黄芦苦竹绕宅生。其间旦暮闻何物，杜鹃啼血猿哀鸣。春江花朝秋月夜，往往取酒还独倾。岂无山歌与村笛，呕哑嘲哳难为听。今夜闻君琵琶语，如听仙乐耳暂明。莫辞更坐弹一曲，为君翻作琵琶行。感我此言良久立，却坐促弦弦转急。凄凄不似向前声，满座重闻皆掩泣。座中泣下谁最多，江州司马清衫湿。"
            },
            new Recitation
            {
                Title = "藤王阁序 - 王勃", Content =
                "豫章故郡，洪都新府。星分翼轸，地接衡庐。襟三江而带五湖，控蛮荆而引瓯越。物华天宝，龙光射牛斗之墟；人杰地灵，徐孺下陈蕃之榻。雄州雾列，俊采星驰。台隍枕夷夏之交，宾主尽东南之美。都督阎公之雅望，棨戟遥临；宇文新州之懿范，襜帷暂驻。十旬休假，胜友如云；千里逢迎，高朋满座。腾蛟起凤，孟学士之词宗；紫电青霜，王将军之武库。家君作宰，路出名区；童子何知，躬逢胜饯。" + "\n\n" + "时维九月，序属三秋。潦水尽而寒潭清，烟光凝而暮山紫。俨骖𬴂于上路，访风景于崇阿；临帝子之长洲，得天人之旧馆。层峦耸翠，上出重霄；飞阁流丹，下临无地。鹤汀凫渚，穷岛屿之萦回；桂殿兰宫，即冈峦之体势。" + "\n\n" + "披绣闼，俯雕甍，山原旷其盈视，川泽纡其骇瞩。闾阎扑地，钟鸣鼎食之家；舸舰迷津，青雀黄龙之舳。云销雨霁，彩彻区明。落霞与孤鹜齐飞，秋水共长天一色。渔舟唱晚，响穷彭蠡之滨；雁阵惊寒，声断衡阳之浦。" + "\n\n" + "遥襟甫畅，逸兴遄飞。爽籁发而清风生，纤歌凝而白云遏。睢园绿竹，气凌彭泽之樽；邺水朱华，光照临川之笔。四美具，二难并。穷睇眄于中天，极娱游于暇日。天高地迥，觉宇宙之无穷；兴尽悲来，识盈虚之有数。望长安于日下，目吴会于云间。地势极而南溟深，天柱高而北辰远。关山难越，谁悲失路之人？萍水相逢，尽是他乡之客。怀帝阍而不见，奉宣室以何年？" + "\n\n" + "嗟乎！时运不齐，命途多舛。冯唐易老，李广难封。屈贾谊于长沙，非无圣主；窜梁鸿于海曲，岂乏明时？所赖君子见机，达人知命。老当益壮，宁移白首之心？穷且益坚，不坠青云之志。酌贪泉而觉爽，处涸辙以犹欢。北海虽赊，扶摇可接；东隅已逝，桑榆非晚。孟尝高洁，空余报国之情；阮籍猖狂，岂效穷途之哭！" + "\n\n" + "勃，三尺微命，一介书生。无路请缨，等终军之弱冠；有怀投笔，慕宗悫之长风。舍簪笏于百龄，奉晨昏于万里。非谢家之宝树，接孟氏之芳邻。他日趋庭，叨陪鲤对；今兹捧袂，喜托龙门。杨意不逢，抚凌云而自惜；钟期既遇，奏流水以何惭？" + "\n\n" + "呜乎！胜地不常，盛筵难再；兰亭已矣，梓泽丘墟。临别赠言，幸承恩于伟饯；登高作赋，是所望于群公。敢竭鄙怀，恭疏短引；一言均赋，四韵俱成。请洒潘江，各倾陆海云尔：" + "\n\n" + "滕王高阁临江渚，佩玉鸣鸾罢歌舞。" + "\n" + "画栋朝飞南浦云，珠帘暮卷西山雨。" + "\n" + "闲云潭影日悠悠，物换星移几度秋。" + "\n" + "阁中帝子今何在？槛外长江空自流。"
            },
            new Recitation
            {
                Language = English,
                Title = "Patterns of Culture",
                Content =
                    "Custom has not commonly been regarded as a subject of great moment. The inner workings of our won brains we feel to be uniquely worthy of investigation, but custom, we have a way of thinking, is behavior at its most commonplace. As a matter of fact, it is the other way around. Traditional custom, taken the world over, is a mass of detailed behavior more astonishing than what any one person can ever evolve in individual actions, no matter how aberrant. Yet that is a rather trivial aspect of the matter. The fact of first-rate importance is the predominant role that custom plays in experience and in belief, and the very great varieties it may manifest." + "\n\n" +
                    "No man ever looks at the world with pristine eyes. He sees it edited by a definite set of customs and institutions and ways of thinking. Even in his philosophical probing he cannot go behind these stereotypes; his very concepts of the true and the false will still have reference to his particular traditional customs. John Dewey has said in all seriousness that the part played by custom in shaping the behavior of the individual, as against any way in which he can affect traditional custom, is as the proportion of the total vocabulary of his mother tongue against those words of his own baby talk that are taken up into the vernacular of his family. When one seriously studies the social orders that have had the opportunity to develop autonomously, the figure becomes no more than an exact and matter-of-fact observation. The life history handed down in his community. From the moment of his birth, the customs into which he is born shape his experience and behaviour. By the time he can talk, he is the little creature of his culture, and by the time he is grown and able to take part in its activities, its habits are his habits, its beliefs his beliefs, its impossibilities his impossibilities. Every child that is born into his group will share them with him, and no child born into one on the opposite side of the globe can ever achieve the thousandth part. There is no social problem it is more incumbent upon us to understand than this of the role of custom. Until we are intelligent as to its laws and varieties, the main complicating facts of human life must remain unintelligible." + "\n\n" + 
                    "The study of custom can be profitable only after certain preliminary propositions have been accepted, and some of these propositions have been violently opposed. In the first place, any scientific study requires that there be no preferential weighting of one or another of the items in the series it selects for its consideration. In all the less controversial fields, like the study of cacti or termites or the mature of nebulae, the necessary method of study is to group the relevant material and to take note of all possible variant forms and conditions. In this way, we have learned all that we know of the laws of astronomy, or of the habits of the social insects, let us say. It is only in the relevant material and to take note of all possible variant forms and conditions. In this way, we have learned all that we know of the laws of astronomy, or of the habits of the social insects, let us say. It is only in the study of man himself that the major social sciences have substituted the study of one local variation, that of Western civilization." + "\n\n" + 
                    "Anthropology was by definition impossible, as long as these distinctions between ourselves and the primitive, ourselves and the barbarian, ourselves and the pagan, held sway over people's minds. It was necessary first to arrive at that degree of sophistication where we no longer set our own belief against our neighbor's superstition. It was necessary to recognize that these institutions which are based on the same premises, let us say the supernatural, must be considered together, our own among the rest."
            },
        };

        /// <summary>
        /// Imports the samples one after another, awaiting each import before starting the next,
        /// then writes the repository once.
        /// </summary>
        public static async Task ImportSamplesAsync()
        {
            foreach (var sample in Samples)
            {
                // The prefix is added before ImportAsync, so the duplicate check compares the
                // prefixed title; a stored sample under the plain title does not match it.
                if (Device.RuntimePlatform == "macOS")
                {
                    sample.Title = "(示例篇目)" + sample.Title;
                }
                await ImportAsync(sample);
            }
            // Runs even when every sample was skipped as a duplicate.
            await PersistAsync();
        }

        /// <summary>
        /// Marks the recitation as a sample and saves it, unless an identical one is already in
        /// Recitations.
        /// </summary>
        static async Task ImportAsync(Recitation recitation)
        {
            // Set before the check because the check compares Category; assigning it afterwards
            // would make every stored sample differ from the incoming one.
            recitation.Category = "示例篇目";
            // Matching is by value on four fields, not by Id (samples have none). A stored sample
            // whose title or content the user edited no longer matches, so it is imported again.
            var alreadyImported = Recitations.Any(r =>
                r.Title == recitation.Title &&
                r.Content == recitation.Content &&
                r.Language == recitation.Language &&
                r.Category == recitation.Category);
            if (!alreadyImported)
            {
                // Awaited, so an exception from SaveAsync propagates out of ImportSamplesAsync
                // before PersistAsync runs.
                await SaveAsync(recitation, true, true);
            }
        }
    }
}

// Stand-in for the app's backend: the AR picture list and the knowledge point behind a recognised textbook picture.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ReaderServer
{
    internal static class ArApi
    {
        public static void Register(Dictionary<string, Func<Req, Reply>> map, Store s)
        {
            // Every point that has a picture: its id, the picture's name and where the picture is.
            map["Book/GetKnowledgeAllARInfo"] = r =>
                Reply.Ok(s.AllPoints().Where(e => !string.IsNullOrEmpty(e.point.ArImage)).Select(e => (object)new Dictionary<string, object>
                {
                    ["kid"] = e.point.Id,
                    ["name"] = e.point.ArImage,
                    ["path"] = r.Base + "img/ar/" + e.point.ArImage + ".jpg",
                }).ToList());

            // The point whose picture has that name, with its book.
            map["Book/GetKnowledgeByImgName"] = r =>
            {
                string name = r.F("ImgName");
                var hit = s.AllPoints().FirstOrDefault(e => name.Length > 0 && e.point.ArImage == name);
                if (hit.point == null)
                    return Reply.Fail(1, "没有与图片对应的知识点");
                return Reply.Ok(new Dictionary<string, object>
                {
                    ["Id"] = hit.point.Id,
                    ["Name"] = hit.point.Name,
                    ["BookID"] = hit.book.Id,
                    ["BookName"] = hit.book.Name,
                });
            };
        }
    }
}

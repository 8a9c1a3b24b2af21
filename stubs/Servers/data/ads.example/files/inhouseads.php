{"Ads":[
{"Name":"Harbor Racer","BundleID":"com.samplestudio.harborracer","ImagePath":"http://ads.example/images/1.png"},
{"Name":"This Game","BundleID":"com.samplestudio.vicespiderropehero","ImagePath":"http://ads.example/images/2.png"},
{"Name":"Block Farm","BundleID":"com.samplestudio.blockfarm","ImagePath":"http://ads.example/images/3.png"},
{"Name":"Tile Puzzle","BundleID":"com.samplestudio.tilepuzzle","ImagePath":"http://ads.example/images/4.png"}
]}

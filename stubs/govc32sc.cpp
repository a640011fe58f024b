// Stand-in for govc32sc.dll, the input method's conversion library that GO9.txtToSpeech binds
// through DllInvoke. Readings come from Debian's rime-data-terra-pinyin, turned into Bopomofo by the
// spelling rules of rime-data-bopomofo (zhuyin.yaml).
#include <algorithm>
#include <cstdlib>
#include <cstring>
#include <fstream>
#include <regex>
#include <string>
#include <unordered_map>
#include <utility>
#include <vector>

static const char *RIME_DATA = "/usr/share/rime-data/";

// word -> its heaviest reading in numbered pinyin, with that reading's weight
static std::unordered_map<std::string, std::pair<std::string, double>> readings;
static size_t longestWord = 1;
static std::vector<std::pair<std::regex, std::string>> spellingRules;

static size_t charLength(const std::string &s, size_t i)
{
    unsigned char c = s[i];
    size_t n = c < 0xC0 ? 1 : c < 0xE0 ? 2 : c < 0xF0 ? 3 : 4;
    return std::min(n, s.size() - i);
}

static size_t countChars(const std::string &s)
{
    size_t n = 0;
    for (size_t i = 0; i < s.size(); i += charLength(s, i))
        n++;
    return n;
}

// One numbered pinyin syllable ("guo2") to Bopomofo ("ㄍㄨㄛˊ"): zhuyin.yaml's rules give letters
// that stand for the symbols, as in the xlit of bopomofo.schema.yaml; tone 1 has no mark.
static std::string toBopomofo(std::string syllable)
{
    static const char *letters = "bpmfdtnlgkhjqxZCSrzcsiuvaoeEAIOUMNKGR2345";
    static const char *symbols[] = {"ㄅ", "ㄆ", "ㄇ", "ㄈ", "ㄉ", "ㄊ", "ㄋ", "ㄌ", "ㄍ", "ㄎ", "ㄏ", "ㄐ", "ㄑ", "ㄒ",
        "ㄓ", "ㄔ", "ㄕ", "ㄖ", "ㄗ", "ㄘ", "ㄙ", "ㄧ", "ㄨ", "ㄩ", "ㄚ", "ㄛ", "ㄜ", "ㄝ", "ㄞ", "ㄟ", "ㄠ", "ㄡ",
        "ㄢ", "ㄣ", "ㄤ", "ㄥ", "ㄦ", "ˊ", "ˇ", "ˋ", "˙"};
    for (const auto &rule : spellingRules)
        syllable = std::regex_replace(syllable, rule.first, rule.second);
    std::string out;
    for (char c : syllable)
    {
        const char *at = strchr(letters, c);
        if (c != '1' && at)
            out += symbols[at - letters];
    }
    return out;
}

// The install folder holds the real library's own data; this stand-in reads Debian's rime data.
extern "C" void GOVOC_setPath(const char *)
{
}

extern "C" void GOVOC_install()
{
    std::ifstream rules(std::string(RIME_DATA) + "zhuyin.yaml");
    std::string line;
    bool inRules = false;
    spellingRules.clear();
    while (std::getline(rules, line))
    {
        if (!line.empty() && line[0] != ' ')
            inRules = line == "pinyin_to_zhuyin:";
        size_t at = line.find("- xform/");
        if (inRules && at != std::string::npos)
        {
            size_t from = at + 8, mid = line.find('/', from), end = line.find('/', mid + 1);
            spellingRules.emplace_back(std::regex(line.substr(from, mid - from)), line.substr(mid + 1, end - mid - 1));
        }
    }

    std::ifstream dict(std::string(RIME_DATA) + "terra_pinyin.dict.yaml");
    bool inBody = false;
    while (std::getline(dict, line))
    {
        if (!inBody)
        {
            inBody = line == "...";
            continue;
        }
        size_t tab = line.find('\t');
        if (tab == std::string::npos || line[0] == '#')
            continue;
        size_t tab2 = line.find('\t', tab + 1);
        std::string word = line.substr(0, tab);
        std::string pinyin = line.substr(tab + 1, tab2 == std::string::npos ? std::string::npos : tab2 - tab - 1);
        double weight = tab2 == std::string::npos ? 100 : atof(line.c_str() + tab2 + 1);
        auto found = readings.find(word);
        if (found == readings.end())
        {
            readings.emplace(word, std::make_pair(pinyin, weight));
            longestWord = std::max(longestWord, countChars(word));
        }
        else if (weight > found->second.second)
            found->second = std::make_pair(pinyin, weight);
    }
}

extern "C" void GOVOC_release()
{
    readings.clear();
    spellingRules.clear();
    longestWord = 1;
}

// Readings of the text in Bopomofo, one syllable a character, separated by spaces: at each point
// the longest word of the dictionary first; a character with no reading passes through as it is.
// The caller frees the result.
extern "C" char *GOVOC_convert2PhCSharp(const char *text, const char *)
{
    std::string in(text), out;
    std::vector<size_t> starts;
    for (size_t i = 0; i < in.size(); i += charLength(in, i))
        starts.push_back(i);
    starts.push_back(in.size());
    for (size_t a = 0; a + 1 < starts.size();)
    {
        size_t length = std::min(longestWord, starts.size() - 1 - a);
        auto found = readings.end();
        for (; length > 0; length--)
            if ((found = readings.find(in.substr(starts[a], starts[a + length] - starts[a]))) != readings.end())
                break;
        if (found == readings.end())
        {
            out += in.substr(starts[a], starts[a + 1] - starts[a]) + " ";
            a++;
            continue;
        }
        size_t from = 0, space;
        const std::string &pinyin = found->second.first;
        do
        {
            space = pinyin.find(' ', from);
            out += toBopomofo(pinyin.substr(from, space == std::string::npos ? std::string::npos : space - from)) + " ";
            from = space + 1;
        } while (space != std::string::npos);
        a += length;
    }
    return strdup(out.c_str());
}
